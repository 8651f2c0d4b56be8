/*
 * Single-instance tray application. A named event marks a running instance; a second start only
 * writes a registry value when /show is given and then exits. The first instance creates the
 * queues window, hidden unless /show was given, and a tray icon whose context menu lists the
 * queues. The menu is rebuilt whenever the window raises ChangeQueue. Picking a queue, Open, or a
 * double click selects that queue and brings the window forward.
 */
using LE_Queue.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LE_Queue
{
	static class Program
	{
		[DllImport("Kernel32.dll")]
		static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

		[DllImport("Kernel32.dll")]
		static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

		internal static ToolStripMenuItem currentQueueMenu = null;
		internal static NotifyIcon tray = null;

		[STAThread]
		static void Main(string[] args)
		{
			// The switch is matched case-insensitively, so /SHOW also counts.
			bool show = Array.Exists(args, a => a.ToLower() == "/show");
			// ReSharper disable once LocalizableElement
			if (OpenEvent(2031619, false, "LE-Queue") != IntPtr.Zero)
			{
				// already running: the running instance shows its window (QueuesFactory.T_Tick)
				if (show)
				{
					using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
						k.SetValue("show", "yes");
				}
				return;
			}
			// The event is created only after the check above, so any later start finds it. The
			// returned handle is not kept, so the event lives as long as this process.
			CreateEvent(IntPtr.Zero, true, false, "LE-Queue");
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			QueuesFactory factory = Start(show);
			Application.Run(factory);
			// Hides the icon once the message loop ends, so it does not linger in the tray.
			tray.Visible = false;
		}

		// the window and the tray icon with the menu of the queues
		internal static QueuesFactory Start(bool show)
		{
			QueuesFactory factory = new QueuesFactory();
			factory.ShowUI = show;
			if (!show)
				factory.Shown += (s, e) => factory.Hide();
			tray = new NotifyIcon();
			tray.Icon = SystemIcons.Application;
			tray.Text = Resources.queue;
			tray.ContextMenuStrip = new ContextMenuStrip();
			tray.DoubleClick += (s, e) => OpenQueue(currentQueueMenu, factory);
			tray.Visible = true;
			factory.ChangeQueue += () => FillMenu(factory);
			FillMenu(factory);
			return factory;
		}

		internal static void FillMenu(QueuesFactory factory)
		{
			ContextMenuStrip menu = tray.ContextMenuStrip;
			menu.Items.Clear();
			// Reset before rebuilding. If no queue name matches the selection, Open and a double
			// click only show the window without switching queue.
			currentQueueMenu = null;
			List<string> names = new List<string>(factory.GetQueues().Keys);
			names.Sort();
			foreach (string q in names)
			{
				ToolStripMenuItem item = new ToolStripMenuItem(q);
				item.Click += (s, e) => OpenQueue(item, factory);
				if (q.ToLower() == factory.GetSelected().ToLower())
				{
					item.Checked = true;
					currentQueueMenu = item;
				}
				menu.Items.Add(item);
			}
			menu.Items.Add(new ToolStripSeparator());
			menu.Items.Add("Open", null, (s, e) => OpenQueue(currentQueueMenu, factory));
			menu.Items.Add("Exit", null, (s, e) => factory.Dispose());
		}

		internal static void OpenQueue(ToolStripMenuItem menu, QueuesFactory factory)
		{
			if (menu != null)
				factory.SetQueue(menu.Text);
			factory.Show();
			factory.WindowState = FormWindowState.Normal;
			factory.BringToFront();
			factory.Activate();
		}
	}
}
