/*
 * Adds nothing to BaseWindow, so it shows and hides through the inherited sequences.
 */
using UnityEngine;

namespace CardGame.UI
{
	public class FriendWindow : BaseWindow
	{
	}
}
