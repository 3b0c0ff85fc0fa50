/*
 * Shows a window by activating its GameObject and then running the ShowWindow sequence; hiding
 * only runs HideWindow.
 */
using UnityEngine;

namespace CardGame.UI
{
	public class BaseWindow : Sequencer, IWindow
	{
		public virtual void ShowWindow() {
			gameObject.SetActive(true);
			Sequence.Execute("ShowWindow");
		}

		public virtual void HideWindow() {
			Sequence.Execute("HideWindow");
		}
	}
}
