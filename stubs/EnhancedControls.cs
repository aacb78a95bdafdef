// A small replacement of the Basic4ppc desktop runtime's controls (namespace Dbasic.EnhancedControls),
// written from the calls in src/b4p/src/client/b4p.cs: only the members that b4p.cs uses.
// It is not Basic4ppc's runtime, which this repository lacks and no registry serves.
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Collections;

namespace Dbasic.EnhancedControls
{
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}

	public interface IStream
	{
		void Close();
	}

	public class CCompareNumbers
	{
	}

	public class Other
	{
		public Other(b4p program)
		{
		}
	}

	public class CHtControls : Hashtable
	{
	}

	public class CEnhancedObject
	{
		private b4p program;
		public Hashtable htShemotAzamim = new Hashtable();

		public CEnhancedObject(b4p program)
		{
			this.program = program;
		}

		// The key of a control's event: the sub's name in htSubs unless AddRunTimeEvent recorded another in htShemotAzamim.
		private static string EventKey(string name, string eventName)
		{
			return (name + "_" + eventName).ToLower(b4p.cul);
		}

		public void RecordRunTimeEvent(string name, string eventName, string subName)
		{
			this.htShemotAzamim[EventKey(name, eventName)] = subName;
		}

		// Runs the sub joined to a control's event, when htSubs holds it.
		public object RaiseEvent(string name, string eventName, object[] args)
		{
			string key = EventKey(name, eventName);
			object subName = this.htShemotAzamim.ContainsKey(key) ? this.htShemotAzamim[key] : key;
			Delegate sub = (Delegate)this.program.htSubs[subName];
			if (sub == null)
				return null;
			return sub.DynamicInvoke(args);
		}

		public void AddRunTimeEvent(object obj, string name, string eventName, string subName)
		{
			this.RecordRunTimeEvent(name, eventName, subName);
			EventInfo info = obj.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			info.AddEventHandler(obj, new EventHandler(delegate(object sender, EventArgs e)
			{
				this.RaiseEvent(name, eventName, new object[0]);
			}));
		}
	}

	public class CEnhancedForm : Form
	{
		private b4p program;
		public string name;
		public Graphics graphics;

		public CEnhancedForm(b4p program)
		{
			this.program = program;
			this.ClientSize = new Size(240, 268);
			Bitmap background = new Bitmap(this.Width, this.Height);
			this.graphics = Graphics.FromImage(background);
			this.BackgroundImage = background;
		}

		public void show()
		{
			this.program.shownForm = this;
			if (this.program.mainForm == null)
				this.program.mainForm = this;
		}

		public void AddEvents()
		{
			this.FormClosed += new FormClosedEventHandler(this.form_FormClosed);
		}

		private void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (this == this.program.mainForm)
				this.program.CloseProgram();
		}
	}

	public class CEnhancedCombo : ComboBox, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedCombo(b4p program)
		{
			this.program = program;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void AddEvents()
		{
			this.SelectedIndexChanged += new EventHandler(this.combo_SelectedIndexChanged);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.program.CEnhancedObject.RecordRunTimeEvent(this.name, eventName, subName);
		}

		private void combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			string value = this.SelectedItem == null ? "" : this.SelectedItem.ToString();
			this.program.CEnhancedObject.RaiseEvent(this.name, "selectionchanged", new object[] { this.SelectedIndex.ToString(b4p.cul), value });
		}
	}

	public class CEnhancedLabel : Label
	{
		public string name;

		public CEnhancedLabel(b4p program)
		{
		}

		public bool MyEnabled
		{
			set { this.Enabled = value; }
		}

		public bool Transparent
		{
			set
			{
				if (value)
					this.BackColor = Color.Transparent;
			}
		}
	}

	public class CEnhancedTextBox : TextBox, IEnhancedControl
	{
		private b4p program;
		public string name;
		public bool handled;

		public CEnhancedTextBox(b4p program)
		{
			this.program = program;
		}

		public bool multiline
		{
			set { this.Multiline = value; }
		}

		public void AddEvents()
		{
			this.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.program.CEnhancedObject.RecordRunTimeEvent(this.name, eventName, subName);
		}

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.handled = false;
			this.program.CEnhancedObject.RaiseEvent(this.name, "keypress", new object[] { e.KeyChar.ToString() });
			e.Handled = this.handled;
		}
	}

	public class CEnhancedCheckBox : CheckBox, IEnhancedControl
	{
		private b4p program;
		public string name;

		public CEnhancedCheckBox(b4p program)
		{
			this.program = program;
		}

		public void AddEvents()
		{
			this.Click += new EventHandler(this.checkBox_Click);
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			this.program.CEnhancedObject.RecordRunTimeEvent(this.name, eventName, subName);
		}

		private void checkBox_Click(object sender, EventArgs e)
		{
			this.program.CEnhancedObject.RaiseEvent(this.name, "click", new object[0]);
		}
	}
}
