/*
 * Gives the tests reflection access to the program's private members: Call invokes a method by
 * name and argument count, the indexer returns a control field, and Pack runs the compressor entry
 * points on pinned arrays. Click runs a handler while a timer answers the dialogs it opens, so a
 * test can script a whole user action in one call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace XIPPort.Tests
{
	/// <summary>
	/// The program's window in a folder of its own, driven as a user drives it: a click runs a
	/// button's handler, and each file dialog it opens is answered in turn with a path typed into
	/// "File name" (null: Cancel); message boxes are read and closed.
	/// </summary>
	class App
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		public readonly Form Form;
		public readonly string Dir;
		public readonly List<string> Messages = new List<string>();

		public App()
		{
			// The new folder becomes the current directory because the program writes OUT/ by
			// relative path.
			Dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xipport-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Dir);
			Environment.CurrentDirectory = Dir;
			Form = (Form)Activator.CreateInstance(Type("MainForm"));
		}

		public static Type Type(string name)
		{
			return Assembly.Load("XIPPort").GetType("XIPPort." + name);
		}

		public static object Call(Type type, object target, string method, params object[] args)
		{
			try
			{
				// The first method with that name and that many parameters is taken, whether
				// public, private, static or instance.
				return type.GetMethods(All).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the program's own exception with its stack, so a test sees it rather
				// than the reflection wrapper; the next line is never reached.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public Control this[string name]
		{
			get { return (Control)Form.GetType().GetField(name, All).GetValue(Form); }
		}

		public string Path(string relative)
		{
			return System.IO.Path.Combine(Dir, relative);
		}

		public void Click(string handler, params string[] answers)
		{
			Queue<string> queue = new Queue<string>(answers);
			// A Windows Forms timer ticks on the UI thread, so it keeps firing while the handler
			// waits inside a modal dialog.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Visible).ToArray())
				{
					List<Button> buttons = f.Controls.OfType<Button>().ToList();
					if (f.GetType().Name == "MessageBoxForm")
					{
						Messages.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
						buttons[0].PerformClick();
					}
					else if (f.Text == "Browse For Folder")
					{
						buttons.First(b => b.Text == "OK").PerformClick();
					}
					else
					{
						// Each file dialog takes the next answer; more dialogs than answers makes
						// Dequeue throw.
						string answer = queue.Dequeue();
						Control label = f.Controls.Cast<Control>().First(c => c.Text == "File name:");
						// The path goes into the combo box lying nearest the "File name:" label.
						f.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = answer;
						buttons.First(b => answer == null ? b.Text == "Cancel" : b.Text == "Open" || b.Text == "Save").PerformClick();
					}
				}
			};
			timer.Start();
			try
			{
				Call(Form.GetType(), Form, handler, Form, EventArgs.Empty);
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
				// Makes the folder current again for the next action, whatever the handler or its
				// dialogs changed.
				Environment.CurrentDirectory = Dir;
			}
		}

		/// <summary>
		/// Opens a module folder as "Open module folder" does: the folder is picked in its dialog.
		/// </summary>
		public void OpenModule(string name)
		{
			((FolderBrowserDialog)Form.GetType().GetField("folderBrowserDialog1", All).GetValue(Form)).SelectedPath = Path("OUT/MODULES/" + name);
			// The timer accepts the folder dialog with OK, so the path set above is the one
			// picked.
			Click("button6_Click");
		}

		public static byte[] Compress(byte[] data)
		{
			// An output buffer of twice the input plus 16 bytes leaves room for data that does not
			// compress.
			return Pack("CECompress", data, data.Length * 2 + 16, 1u, 4096u);
		}

		public static byte[] Decompress(byte[] data, int max)
		{
			return Pack("CEDecompress", data, max, 0u, 1u, 4096u);
		}

		static byte[] Pack(string method, byte[] data, int max, params uint[] rest)
		{
			byte[] dest = new byte[max];
			GCHandle src = GCHandle.Alloc(data, GCHandleType.Pinned), dst = GCHandle.Alloc(dest, GCHandleType.Pinned);
			object[] args = new object[] { src.AddrOfPinnedObject(), (uint)data.Length, dst.AddrOfPinnedObject(), (uint)max }.Concat(rest.Cast<object>()).ToArray();
			int n = (int)Call(Type("Module1"), null, method, args);
			src.Free();
			dst.Free();
			// The buffer is cut to the length returned; -1 gives null.
			Array.Resize(ref dest, Math.Max(n, 0));
			return n < 0 ? null : dest;
		}
	}
}
