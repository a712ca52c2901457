// Stand-in for the 2D UI kit (UIToolkit): its containers, which place their children (the children's
// parentUIObject) in a row; hiding or fading a container hides or fades its children.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct UIEdgeInsets
{
    public int top, left, bottom, right;

    public UIEdgeInsets(int all) { top = left = bottom = right = all; }
}

public class UIAbstractContainer : UIObject
{
    public enum UIContainerAlignMode { Left, Center }
    public enum UIContainerVerticalAlignMode { Top, VCenter }

    protected readonly List<UISprite> children = new List<UISprite>();
    bool updating;

    public UIContainerAlignMode alignMode;
    public UIContainerVerticalAlignMode verticalAlignMode;
    public UIEdgeInsets edgeInsets;

    public override bool hidden
    {
        get { return base.hidden; }
        set { base.hidden = value; foreach (UISprite child in children) child.hidden = value; }
    }

    internal override float alpha
    {
        get { return base.alpha; }
        set { base.alpha = value; foreach (UISprite child in children) child.alpha = value; }
    }

    public void beginUpdates() { updating = true; }

    public void endUpdates()
    {
        updating = false;
        layoutChildren();
    }

    public void addChild(params UISprite[] sprites)
    {
        foreach (UISprite sprite in sprites)
        {
            children.Add(sprite);
            sprite.parentUIObject = this;
            if (manager == null) manager = sprite.manager;
        }
        if (!updating) layoutChildren();
    }

    /// <summary>
    /// Does nothing in this stub, so a UIVerticalLayout places none of its children, unlike
    /// UIToolkit's vertical layout, which stacks them.
    /// </summary>
    protected virtual void layoutChildren() { }
}

// Named by the scripts only as a field type.
public class UIVerticalLayout : UIAbstractContainer { }

public class UIHorizontalLayout : UIAbstractContainer
{
    readonly int spacing;
    protected float fixedWidth, fixedHeight, scrollOffset;
    float boxWidth, boxHeight;

    public UIHorizontalLayout(int spacing) { this.spacing = spacing; }

    public override float width { get { return boxWidth; } }
    public override float height { get { return boxHeight; } }

    // Children left to right, spacing apart, inside the insets; a set size (scrolling layout) keeps its size.
    protected override void layoutChildren()
    {
        float contentWidth = edgeInsets.left + edgeInsets.right, tallest = 0f;
        foreach (UISprite child in children)
        {
            contentWidth += child.width;
            tallest = Math.Max(tallest, child.height);
        }
        contentWidth += Math.Max(0, children.Count - 1) * spacing;
        boxWidth = fixedWidth > 0f ? fixedWidth : contentWidth;
        boxHeight = fixedHeight > 0f ? fixedHeight : tallest + edgeInsets.top + edgeInsets.bottom;

        float x = edgeInsets.left + scrollOffset;
        if (alignMode == UIContainerAlignMode.Center) x += Math.Max(0f, (boxWidth - contentWidth) * 0.5f);
        float innerHeight = boxHeight - edgeInsets.top - edgeInsets.bottom;
        foreach (UISprite child in children)
        {
            float top = edgeInsets.top;
            if (verticalAlignMode == UIContainerVerticalAlignMode.VCenter) top += (innerHeight - child.height) * 0.5f;
            child.place(x, top);
            x += child.width + spacing;
        }
    }
}

public class UIScrollableHorizontalLayout : UIHorizontalLayout
{
    public bool allowTouchBeganWhenMovedOver;

    public UIScrollableHorizontalLayout(int spacing) : base(spacing) { }

    public void setSize(float width, float height)
    {
        fixedWidth = width;
        fixedHeight = height;
        layoutChildren();
    }

    // Scrolls at once; a negative offset moves the children left.
    public void scrollTo(int newOffset, bool animated)
    {
        scrollOffset = newOffset;
        layoutChildren();
    }

    public void transformChanged() { layoutChildren(); }

    public void Clear()
    {
        foreach (UISprite child in children) child.destroy();
        children.Clear();
        scrollOffset = 0f;
        layoutChildren();
    }
}
