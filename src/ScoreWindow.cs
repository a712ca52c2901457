/*
 * Modal result panel, hidden on Start. Show fills three texts, stores a callback and triggers the
 * show animation. Close hides the panel and runs that callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class ScoreWindow : MonoBehaviour {

    public Text title;
    public Text leftBlock;
    public Text rightBlock;

    public Animator animator;

    public GameObject btnObj;

    Action callback;

    void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show(string titleStr, string leftBlk, string rightBlk, Action callback)
    {
        gameObject.SetActive(true);
        this.title.text         = titleStr;
        this.leftBlock.text     = leftBlk;
        this.rightBlock.text    = rightBlk;
        // Replaces any earlier callback, so Close runs the one from the most recent Show.
        this.callback           = callback;
        this.animator.SetTrigger("show");
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if( callback != null)
        {
            callback();
        }
    }
}
