/*
 * The row of page dots under a paged panel: Setup shows one mark per page, SetPage marks the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageMarker : MonoBehaviour {

	public Image[] marks;
	public Sprite currentPageSpt;
	public Sprite otherPageSpt;

	public void Setup(int numPages) {
		for (int i = 0; i < marks.Length; i++) {
			marks[i].gameObject.SetActive(i < numPages);
		}
	}

	public void SetPage(int page) {
		for (int i = 0; i < marks.Length; i++) {
			marks[i].sprite = i == page ? currentPageSpt : otherPageSpt;
		}
	}
}
