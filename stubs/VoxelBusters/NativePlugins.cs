// Stand-in for the native share plug-in: there is no phone share sheet or renderer here, so the
// sheet is printed (its text, and whether a screenshot was asked for) and the callback is told it closed.
using System;
using VoxelBusters.NativePlugins;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult { CLOSED }

	public class ShareSheet
	{
		public string Text { get; set; }
		internal bool m_ScreenShot;

		public void AttachScreenShot() { m_ScreenShot = true; }
	}

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class Sharing
	{
		public void ShowView(ShareSheet _sheet, Action<eShareResult> _onCompletion)
		{
			Console.WriteLine("Share sheet: " + _sheet.Text.Replace("\n", " ") + (_sheet.m_ScreenShot ? " [screenshot attached]" : ""));
			_onCompletion(eShareResult.CLOSED);
		}
	}
}

public static class NPBinding
{
	public static readonly UI UI = new UI();
	public static readonly Sharing Sharing = new Sharing();
}
