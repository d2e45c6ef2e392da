/*
 * Static P/Invoke surface over user32. It finds and activates other windows, reads their
 * rectangles, moves the cursor and synthesises mouse buttons, registers global hotkeys and sends
 * raw window messages. The flag enums and RECT mirror the native layouts these calls expect. A
 * registered hotkey arrives as a WM_HOTKEY message on the registering window until
 * UnregisterHotKey is called with the same id.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace DalneTo.EnvironmentModel
{
	[ComVisible(true)]
	public static class APIOpration
	{
		//声明枚举

		[Flags]
		public enum MouseEventFlag : uint
		{
			/// <summary>
			/// These are bit flags and can be combined. For example, LeftDown | LeftUp = 0x0006
			/// presses and releases the left button in one mouse_event call.
			/// </summary>
			Move = 0x0001,
			LeftDown = 0x0002,
			LeftUp = 0x0004,
			RightDown = 0x0008,
			RightUp = 0x0010,
			MiddleDown = 0x0020,
			MiddleUp = 0x0040,
			XDown = 0x0080,
			XUp = 0x0100,
			Wheel = 0x0800,
			VirtualDesk = 0x4000,
			Absolute = 0x8000
		}
		#region API异常定义

		/// <summary>
		/// The field order matches the native RECT, so it can be passed by ref to GetWindowRect and
		/// SendMessage. Right and Bottom are edges, so the width is Right - Left.
		/// </summary>
		public struct RECT
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
		}


		public const int WM_HOTKEY = 786;              //窗口消息-热键

		/// <summary>
		/// The modifiers are OR-ed into fsModifiers. For example, Ctrl | Shift = 2 | 4 = 6
		/// registers a Ctrl+Shift hotkey.
		/// </summary>
		[Flags]
		public enum KeyModifiers
		{
			None = 0,
			Alt = 1,
			Ctrl = 2,
			Shift = 4,
			WindowsKey = 8
		}


		[DllImport("user32.dll")]
		public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);


		[DllImport("user32.dll", EntryPoint = "FindWindow")]
		public extern static IntPtr FindWindow(string strclassName, string strWindowName);

		/// <summary>
		/// dx and dy are relative pixel movements unless Absolute is set. With Absolute, they are
		/// normalised screen coordinates from 0 to 65535.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

		[DllImport("user32.dll")]
		public static extern int SetCursorPos(int x, int y);

		/// <summary>
		/// System.Drawing.Point holds two ints in the same order as the native POINT, so the call
		/// can fill it through ref.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int GetCursorPos(ref Point mouseP);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("User32.dll ", EntryPoint = "FindWindowEx")]
		public extern static IntPtr FindWindowEx(IntPtr parent, IntPtr childe, string strclass, string strname);

		//注册热键
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, KeyModifiers fsModifiers, Keys vk);
		//销毁热键
		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		//用来获取被激活的那个窗口的句柄。
		[DllImport("user32.dll")]
		public static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		public static extern int ReleaseCapture();

		/// <summary>
		/// This overload passes pointer-sized arguments. The next two take ints, or a RECT by ref
		/// for messages that fill a rectangle.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		//向标签发送消息
		[DllImport("User32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		//获取标签的大小  使用矩形结构
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref RECT lParam);

		public const int KEYEVENTF_KEYUP = 2;          //键盘事件-抬起

		//模拟按键
		[DllImport("user32.dll")]
		public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

		public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		//枚举顶层窗口
		[DllImport("user32.dll")]
		public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);
		#endregion

	}
}
