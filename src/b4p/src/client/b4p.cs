/*
 * Runs a one-form Windows Forms helper that recommends how to set a pai gow hand. The user picks a
 * hand type in the "possible" combo, can tick the straight/flush check box, and picks a detail or
 * banker option; the strategy box then shows advice. The constructor stores per-thread settings,
 * then initialize() builds every control and registers the handlers by name in htSubs, _globals()
 * fills the text and index constants, and __main_app_start shows the form and sets the first
 * selections. __main_checkothers rebuilds the details list for the chosen hand type, and
 * __main_details_selectionchanged turns the chosen detail into advice. Each handler catches its
 * own exceptions and passes them to ShowError.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Collections;
using System.Threading;
using System.Globalization;
using Dbasic.EnhancedControls;
using Timer = System.Windows.Forms.Timer;

namespace Dbasic
{
	public class b4p
	{
		/// <summary>
		/// Handler signatures for the delegates stored in htSubs: each takes zero to three strings
		/// and returns a string, so every handler below returns "" even when it has nothing to
		/// report.
		/// </summary>
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);

		/// <summary>
		/// ShowError closes this form when the user declines to continue. CloseProgram skips
		/// closing it while it closes the other forms.
		/// </summary>
		public CEnhancedForm mainForm;
		/// <summary>
		/// After start-up the constructor runs the message loop on this form only when it is
		/// non-null; CloseProgram sets it back to null.
		/// </summary>
		public CEnhancedForm shownForm;
		public CEnhancedObject CEnhancedObject;
		/// <summary>
		/// The key for this table is the handler name. The value is a del0, del1 or del2 delegate.
		/// </summary>
		public System.Collections.CaseInsensitiveComparer caseNotCompare;
		public System.Collections.Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Once set, by ShowError or CloseProgram, ShowError returns true at once and shows no
		/// dialog, so errors raised during shutdown stay silent.
		/// </summary>
		public bool quitFlag;
		Other Other;	
		public Color transColor = Color.Violet;
		public SolidBrush foreBrush = new SolidBrush(Color.Violet);
		private object[] localVars;
		/// <summary>
		/// Keys are handler names such as "__main_details_selectionchanged", and values are
		/// delegates of the del0/del1/del2 types. Hashtable.Add throws on a duplicate key, so each
		/// name can be registered only once.
		/// </summary>
		public Hashtable htSubs = new Hashtable();
		/// <summary>
		/// Holds every control under the same string as its name field. ShowError and CloseProgram
		/// walk this table to find timers, forms and disposables.
		/// </summary>
		public CHtControls htControls = new CHtControls();
		public System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
		/// <summary>
		/// An en-US culture with user overrides turned off. It is passed to every ToString, ToLower
		/// and Parse below, so numbers and booleans become the same strings on any device, for
		/// example index 5 always becomes "5".
		/// </summary>
		public static CultureInfo cul = new System.Globalization.CultureInfo("en-US", false);
		public static double scaleX = 1;
		public static double scaleY = 1;
		public static double fixX=1;
		public static double fixY=1;
		public static bool autoScale = false;
		public string sender = "";
		public string dateFormat;
		public string timeFormat;
		public string b4pdir;
		/// <summary>
		/// Holds "true" or "false" as text. The constructor parses it into a bool for the "cPPC"
		/// thread slot.
		/// </summary>
		public static string cPPC;
		public Thread tdRunning;
		public Exception lastError;
		/// <summary>
		/// Every value must be an IStream, because CloseProgram casts each entry and closes it
		/// before clearing the table.
		/// </summary>
		public Hashtable htStreams = new Hashtable();
		private Random rnd = new Random();
		private string[] var__main_args;
		private CEnhancedForm __main_form1;
		private CEnhancedCombo __main_banker;
		private CEnhancedLabel __main_bankeris;
		private CEnhancedTextBox __main_strategy;
		private CEnhancedCombo __main_details;
		private CEnhancedTextBox __main_values;
		private CEnhancedCombo __main_possible;
		private CEnhancedCheckBox __main_psfyes;
		private CEnhancedLabel __main_label3;
		private CEnhancedLabel __main_detailslabel;
		private CEnhancedLabel __main_label2;
		/// <summary>
		/// Text fragments that _globals fills in; the handlers join them into advice, for example
		/// var__main_keep + "Q" + var__main_highbetter.
		/// </summary>
		private string var__main_aalow = "";
		private string var__main_plustrips = "";
		private string var__main_plus1pair = "";
		private string var__main_sixorless = "";
		private string var__main_seventoeleven = "";
		private string var__main_pairlow = "";
		private string var__main_bestlow = "";
		private string var__main_keep = "";
		private string var__main_highbetter = "";
		private string var__main_split = "";
		private string var__main_inlow = "";
		private string var__main_withsf = "";
		private string var__main_otherwise = "";
		private string var__main_nomoredetails = "";
		private string var__main_detail = "";
		private string var__main_additional = "";
		private string var__main_twelvetosixteen = "";
		private string var__main_twelvetoseventeen = "";
		private string var__main_seventeenormore = "";
		private string var__main_eighteenormore = "";
		/// <summary>
		/// Hand codes equal the item positions in the __main_possible combo: No Pair is 0 and 5
		/// Aces is 6. In straight/flush mode, position 5 holds "4 Aces" instead.
		/// </summary>
		private int var__main_nopair;
		private int var__main_onepair;
		private int var__main_twopair;
		private int var__main_threepair;
		private int var__main_threeofakind;
		private int var__main_fourofakind;
		private int var__main_fiveaces;
		/// <summary>
		/// Banker codes equal the positions of Dealer, Player and Ignore in the __main_banker
		/// combo.
		/// </summary>
		private int var__main_bankerd;
		private int var__main_bankerp;
		private int var__main_bankeri;
		/// <summary>
		/// Stays true until __main_app_start has set the first selections. While it is true, the
		/// two selection-changed handlers skip __main_checkothers.
		/// </summary>
		private bool var__main_starting;
		private bool var__main_pfsmode;
		/// <summary>
		/// Holds the text "true" or "false" and is always compared as a string. It mirrors the
		/// straight/flush check box.
		/// </summary>
		private string var__main_psfmode = "";
		
		/// <summary>
		/// The constructor does all the work, including the blocking message loop, so Main returns
		/// only after the form closes or start-up fails.
		/// </summary>
		static void Main(string[] args)
		{
			new b4p(args);
		}
		
		/// <summary>
		/// Controls that implement IEnhancedControl wire their own run-time event. Any other object
		/// in htControls goes through the CEnhancedObject helper, together with its name.
		/// </summary>
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			if (htControls[name] is IEnhancedControl)
			{
				((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
			}
			else
			{
				CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
			}
		}
		/// <summary>
		/// Treats "" and "0" as equal in either order, so an empty value matches numeric zero. ("",
		/// "0") and ("0", "") give true, ("", "") is true through ==, and ("00", "0") is false.
		/// </summary>
		public bool CompareEqual(string lSide, string rSide)
		{
			if ((lSide == "" && rSide == "0") || (lSide == "0" && rSide == ""))
				return true;
			else
				return lSide == rSide;
		}
		/// <summary>
		/// One-sided form: only an empty left side matches a right side of "0". ("0", "") falls
		/// through to == and gives false.
		/// </summary>
		public bool LCompareEqual(string lSide, string rSide)
		{
			if (lSide == "" && rSide == "0")
				return true;
			else
				return lSide == rSide;
		}
		/// <summary>
		/// One-sided form: only a left side of "0" matches an empty right side. __main_checkothers
		/// uses it with the banker index, where RCompareEqual("0", "0") is true through == and "-1"
		/// matches neither code.
		/// </summary>
		public bool RCompareEqual(string lSide, string rSide)
		{
			if (lSide == "0" && rSide == "")
				return true;
			else
				return lSide == rSide;
		}
		/// <summary>
		/// Shows a Yes/No error dialog for a failing handler. It returns true when the program is
		/// quitting, either already or because the user chose No, and false when the user chose to
		/// continue.
		/// </summary>
		public bool ShowError(Exception ex, string subName)
		{
			// Resets the cursor so a wait cursor left by the failing handler does not stay up
			// behind the dialog.
			Cursor.Current = Cursors.Default;
			if (quitFlag)
				return true;
			// Turns off every running timer while the modal box is open so its ticks cannot raise
			// more errors. Only timers that were enabled are remembered, so re-enabling them later
			// restores the earlier state and wakes no idle timer.
			ArrayList arrTimers = new ArrayList();
			object o;
			foreach (DictionaryEntry de in htControls)
			{
				o = de.Value;
				if (o is Timer)
				{
					if (((Timer)o).Enabled)
					{
						((Timer)o).Enabled = false;
						arrTimers.Add(o);
					}
				}
			}

			// Button1 (Yes) is the default, so pressing Enter continues the program.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				// The flag is set before Close so that errors raised while the form closes return
				// early instead of opening more dialogs.
				quitFlag = true;
				if (mainForm != null)
					mainForm.Close();	
				return true;
			}
			else
			{
				// Restarts only the timers this call disabled, then reports false so the caller
				// carries on.
				foreach (Timer tim in arrTimers)
				{
					tim.Enabled = true;
				}
				return false;
			}
		}
		/// <summary>
		/// Shuts the program down. It sets quitFlag first so that failures during teardown raise no
		/// dialogs, closes and forgets all streams, then closes the secondary forms and stops the
		/// timers in htControls.
		/// </summary>
		public void CloseProgram()
		{
			quitFlag = true;
			shownForm = null;
			if (CEnhancedObject.htShemotAzamim != null)
				CEnhancedObject.htShemotAzamim.Clear();
			foreach (DictionaryEntry de in htStreams)
			{
				((IStream)de.Value).Close();
			}
			htStreams.Clear();
			object o;
			foreach (DictionaryEntry de in htControls)
			{
				o = de.Value;
				if (o is CEnhancedForm)
				{
					// The main form is not closed here. Like every IDisposable entry, it is still
					// disposed in the block below.
					if (o != mainForm)
						((CEnhancedForm)o).Close();
				}
				else if (o is Timer)
					((Timer)o).Enabled = false;
				// A Dispose that throws is ignored so the remaining controls are still processed
				// before the table is cleared.
				try
				{
					if (o != null && o is IDisposable)
						((IDisposable)o).Dispose();
				}
				catch
				{
				}
			}
			htControls.Clear();
			GC.Collect();
			Cursor.Current = Cursors.Default;
		}
		/// <summary>
		/// Start-up order: create the helper objects, work out the program directory and platform
		/// flag, store the thread slots, then build the controls, set the constants, run the start
		/// handler and finally the message loop.
		/// </summary>
		public b4p(string[] args)
		{	
			try
			{
				CEnhancedObject = new CEnhancedObject(this);
				Other = new Other(this);
				dateFormat = "MM/dd/yyyy";
				timeFormat = "HH:mm";
				tdRunning = Thread.CurrentThread;
				// CodeBase is a URI, so GetDirectoryName yields a path that starts with "file:\".
				// Removing the first 6 characters turns "file:\C:\apps" into "C:\apps".
				b4pdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				cPPC = "true";				
				 
				// cPPC stays "true" unless the prefix is present and the platform is not Windows
				// CE. A path without the prefix keeps "true" whatever the platform.
				if (b4pdir.StartsWith("file:\\"))
				{
					b4pdir = b4pdir.Remove(0, 6);
					if (Environment.OSVersion.Platform != PlatformID.WinCE)
						cPPC = "false";
				}
				// Named data slots are per thread, so code that reads these values must run on
				// this UI thread. bool.Parse throws unless cPPC is "true" or "false", which the
				// code above guarantees.
				Thread.SetData(Thread.GetNamedDataSlot("cPPC"), bool.Parse( cPPC));
				Thread.SetData(Thread.GetNamedDataSlot("optimized"), bool.Parse("true"));
				Thread.SetData(Thread.GetNamedDataSlot("b4p"), this);
				Thread.SetData(Thread.GetNamedDataSlot("version"), 6.9);

				var__main_args = args;
				// Set before initialize() so the flag is already on when the controls are created.
				autoScale = true;
				initialize();
				// Must run before __main_app_start, which reads the hand and banker codes and the
				// text constants. It also sets var__main_starting to true, so the selection
				// changes made during start-up do not trigger __main_checkothers early.
				_globals();
				__main_app_start();

				// Application.Run blocks until shownForm closes. If no form was shown, the
				// constructor returns and the process ends.
				if (shownForm != null)
					Application.Run (shownForm);
			}
			catch (Exception exx)
			{
				MessageBox.Show("Error loading program.\n" + exx.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
	
		/// <summary>
		/// Fills the advice fragments and the numeric codes. The hand and banker codes must stay in
		/// step with the item order added in initialize().
		/// </summary>
		private string _globals()
		{
			this.var__main_aalow = "AA in low hand";
			this.var__main_plustrips = "+3 of a kind";
			this.var__main_plus1pair = "+1 pair";
			this.var__main_sixorless = "6 or less";
			this.var__main_seventoeleven = "7 to 11";
			this.var__main_pairlow = "Pair in low hand";
			this.var__main_bestlow = "Best low hand";
			this.var__main_keep = "Keep together with ";
			this.var__main_highbetter = "-high or better, otherwise split";
			this.var__main_split = "Split";
			this.var__main_inlow = " in low hand";
			this.var__main_withsf = " with a Straight/Flush in high hand";
			this.var__main_otherwise = "otherwise";
			this.var__main_nomoredetails = "No more details needed";
			this.var__main_detail = " detail";
			this.var__main_additional = "Additional details";
			this.var__main_twelvetosixteen = "12 to 16";
			this.var__main_twelvetoseventeen = "12 to 17";
			this.var__main_seventeenormore = "17 or more";
			this.var__main_eighteenormore = "18 or more";
			this.var__main_nopair = 0;
			this.var__main_onepair = 1;
			this.var__main_twopair = 2;
			this.var__main_threepair = 3;
			this.var__main_threeofakind = 4;
			this.var__main_fourofakind = 5;
			this.var__main_fiveaces = 6;
			this.var__main_bankerd = 0;
			this.var__main_bankerp = 1;
			this.var__main_bankeri = 2;
			this.var__main_starting = bool.Parse("true");
			// "false" matches the check box, which initialize() leaves unchecked.
			this.var__main_psfmode = "false";
			return "";
		}

		/// <summary>
		/// Shows the form and selects No Pair and Dealer while var__main_starting is still true, so
		/// those changes trigger no rebuild. It then clears the flag and calls __main_checkothers
		/// once itself.
		/// </summary>
		private string __main_app_start()
		{
			try
			{
				this.__main_form1.show();
				this.__main_possible.SelectedIndex = var__main_nopair;
				this.__main_banker.SelectedIndex = var__main_bankerd;
				this.var__main_starting = bool.Parse("false");
				this.__main_checkothers();
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_app_start");
				return "";
			}
		}

		/// <summary>
		/// Rebuilds the details combo and the labels for the selected hand type. The hand codes are
		/// turned into strings and compared with the index string, one branch per hand type. The
		/// while(true) loop with _main_do1 acts as a select-case: a matched branch sets the flag
		/// and the loop ends, and so does an unmatched non-empty index such as "-1", leaving the
		/// details list empty.
		/// </summary>
		private string __main_checkothers()
		{
			string _main_straightorflush = "";
			try
			{
				_main_straightorflush = "S or F ";
				// Clearing first and hiding the banker controls means only the branch that is
				// taken decides what appears. Only the two-pair branch shows the banker controls
				// again.
				this.__main_details.Items.Clear();
				this.__main_bankeris.Visible = bool.Parse("false".ToLower(cul));
				this.__main_banker.Visible = bool.Parse("false".ToLower(cul));
				bool _main_do1 = false;
				string _main_sel1 = this.__main_possible.SelectedIndex.ToString(cul);
				while (true)
				{
					// Five aces: no details are needed, so the advice is fixed and the pair-value
					// hint is hidden.
					if (_main_sel1 == this.var__main_fiveaces.ToString(cul))
					{
						this.__main_detailslabel.Text = this.var__main_nomoredetails;
						this.__main_details.Visible = bool.Parse("false".ToLower(cul));
						this.__main_strategy.Text = this.var__main_aalow;
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_fourofakind.ToString(cul))
					{
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						if (this.var__main_psfmode == "true")
						{
							this.__main_detailslabel.Text = this.var__main_nomoredetails;
							this.__main_details.Visible = bool.Parse("false".ToLower(cul));
							this.__main_strategy.Text = this.var__main_aalow;
						}
						else
						{
							this.__main_detailslabel.Text = this.var__main_additional;
							this.__main_details.Items.Add(this.var__main_plustrips);
							this.__main_details.Items.Add(this.var__main_plus1pair);
							this.__main_details.Items.Add("2s, 3s, 4s");
							this.__main_details.Items.Add("5s");
							this.__main_details.Items.Add("6s");
							this.__main_details.Items.Add("7s, 8s");
							this.__main_details.Items.Add("9s, 10s, Js");
							this.__main_details.Items.Add("Qs, Ks, As");
							this.__main_details.Visible = bool.Parse("true".ToLower(cul));
							this.__main_strategy.Text = "";
						}
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_threeofakind.ToString(cul))
					{
						this.__main_detailslabel.Text = "Rest of hand contains...";
						this.__main_details.Visible = bool.Parse("true".ToLower(cul));
						this.__main_strategy.Text = "";
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						if (this.var__main_psfmode == "true")
						{
							this.__main_details.Items.Add(_main_straightorflush + "+77 or better");
							this.__main_details.Items.Add(_main_straightorflush + "+lower pair");
							this.__main_details.Items.Add(this.var__main_otherwise);
						}
						else
						{
							this.__main_details.Items.Add(this.var__main_plustrips);
							this.__main_details.Items.Add("+ 2 pair");
							this.__main_details.Items.Add(this.var__main_plus1pair);
							this.__main_details.Items.Add("As");
							this.__main_details.Items.Add(this.var__main_otherwise);
						}
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_threepair.ToString(cul))
					{
						this.__main_detailslabel.Text = this.var__main_nomoredetails;
						this.__main_details.Visible = bool.Parse("false".ToLower(cul));
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						if (this.var__main_psfmode == "true")
						{
							this.__main_strategy.Text = this.var__main_aalow;
						}
						else
						{
							this.__main_strategy.Text = "Higher pair in low hand";
						}
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_twopair.ToString(cul))
					{
						this.__main_bankeris.Visible = bool.Parse("true".ToLower(cul));
						this.__main_banker.Visible = bool.Parse("true".ToLower(cul));
						this.__main_detailslabel.Text = "Two pair total value";
						this.__main_strategy.Text = "";
						this.__main_values.Visible = bool.Parse("true".ToLower(cul));
						this.__main_details.Items.Add(this.var__main_sixorless);
						this.__main_details.Items.Add(this.var__main_seventoeleven);
						// How the last two labels are chosen. In straight/flush mode, Dealer
						// (index "0") gets 12 to 16 and 17 or more, while Player or Ignore get 12
						// to 17 and 18 or more. In normal mode, only Player gets 12 to 17 and 18
						// or more; Dealer and Ignore get the 16/17 split.
						if (this.var__main_psfmode == "true")
						{
							if (RCompareEqual(this.__main_banker.SelectedIndex.ToString(cul), this.var__main_bankerd.ToString(cul)))
							{
								this.__main_details.Items.Add(this.var__main_twelvetosixteen);
								this.__main_details.Items.Add(this.var__main_seventeenormore);
							}
							else
							{
								this.__main_details.Items.Add(this.var__main_twelvetoseventeen);
								this.__main_details.Items.Add(this.var__main_eighteenormore);
							}
						}
						else
						{
							if (RCompareEqual(this.__main_banker.SelectedIndex.ToString(cul), this.var__main_bankerp.ToString(cul)))
							{
								this.__main_details.Items.Add(this.var__main_twelvetoseventeen);
								this.__main_details.Items.Add(this.var__main_eighteenormore);
							}
							else
							{
								this.__main_details.Items.Add(this.var__main_twelvetosixteen);
								this.__main_details.Items.Add(this.var__main_seventeenormore);
							}
						}
						this.__main_details.Visible = bool.Parse("true".ToLower(cul));
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_onepair.ToString(cul))
					{
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						if (this.var__main_psfmode == "true")
						{
							this.__main_detailslabel.Text = "One pair" + this.var__main_detail;
							this.__main_details.Items.Add("9s, 10s, Js, Qs with AK");
							this.__main_details.Items.Add(this.var__main_otherwise);
							this.__main_details.Visible = bool.Parse("true".ToLower(cul));
							this.__main_strategy.Text = "";
						}
						else
						{
							this.__main_detailslabel.Text = this.var__main_nomoredetails;
							this.__main_strategy.Text = this.var__main_bestlow;
							this.__main_details.Visible = bool.Parse("false".ToLower(cul));
						}
						_main_do1 = true;
					}
					else if (_main_sel1 == this.var__main_nopair.ToString(cul))
					{
						this.__main_detailslabel.Text = this.var__main_nomoredetails;
						// bool.ToString gives "False", which is lowered to "false", so the list is
						// hidden only once var__main_starting is false.
						if (LCompareEqual(this.var__main_starting.ToString().ToLower(cul), "false"))
							this.__main_details.Visible = bool.Parse("false".ToLower(cul));
						this.__main_values.Visible = bool.Parse("false".ToLower(cul));
						if (this.var__main_psfmode == "true")
						{
							this.__main_strategy.Text = this.var__main_bestlow + this.var__main_withsf;
						}
						else
						{
							this.__main_strategy.Text = this.var__main_bestlow;
						}
						_main_do1 = true;
					}
					// Ends the loop after a match or any non-empty unmatched index. Only an empty
					// string would loop again as case "0".
					if (_main_do1 || !(_main_sel1 == ""))
						break;
					_main_sel1 = "0";
				}
				// Selects the first entry whenever the rebuilt list has one, so the combo does not
				// sit with no selection.
				if (this.__main_details.Items.Count > 0)
					this.__main_details.SelectedIndex = 0;
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_checkothers");
				return "";
			}
		}

		/// <summary>
		/// Switches the hand list between normal and straight/flush mode and remembers the current
		/// selection across the change.
		/// </summary>
		private string __main_psfyes_click()
		{
			string _main_fourofakind = "";
			int _main_selectedindex = 0;
			string _main_fiveaces = "";
			string _main_fouraces = "";
			try
			{
				_main_fiveaces = "5 Aces";
				_main_fouraces = "4 Aces";
				_main_fourofakind = "4 of a Kind";
				_main_selectedindex = this.__main_possible.SelectedIndex;
				// Checked.ToString gives "True" or "False", lowered here for the comparison with
				// "true".
				if (this.__main_psfyes.Checked.ToString(cul).ToLower(cul) == "true")
				{
					// Removes "5 Aces" and "4 of a Kind" and appends "4 Aces", so "4 Aces" takes
					// position 5 (var__main_fourofakind) in a six-item list. Items.Remove matches
					// by string value.
					this.__main_possible.Items.Remove(_main_fiveaces);
					this.__main_possible.Items.Remove(_main_fourofakind);
					this.__main_possible.Items.Add(_main_fouraces);
					// A previous selection of 6 (five aces) no longer exists, so it moves to 5,
					// the four-aces item. Any other index is kept.
					if (CompareEqual(_main_selectedindex.ToString(cul), this.var__main_fiveaces.ToString(cul)))
					{
						this.__main_possible.SelectedIndex = this.var__main_fourofakind;
					}
					else
					{
						this.__main_possible.SelectedIndex = _main_selectedindex;
					}
					this.var__main_psfmode = "true";
				}
				else
				{
					// Reverses the swap. "4 of a Kind" and "5 Aces" are added back at positions 5
					// and 6 in their original order, so the saved index points to the same hand
					// type again.
					this.__main_possible.Items.Remove(_main_fouraces);
					this.__main_possible.Items.Add(_main_fourofakind);
					this.__main_possible.Items.Add(_main_fiveaces);
					this.__main_possible.SelectedIndex = _main_selectedindex;
					this.var__main_psfmode = "false";
				}
				// Rebuilds the details for the new mode even when the hand index did not change.
				this.__main_checkothers();
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_psfyes_click");
				return "";
			}
		}

		/// <summary>
		/// The index and value arguments are not used. The double negation reduces to "not
		/// starting": with var__main_starting false, "false" == "true" is false, its negation is
		/// true, and "True" lowered equals "true", so the rebuild runs.
		/// </summary>
		private string __main_possible_selectionchanged(string var__main_index, string var__main_value)
		{
			try
			{
				if ((!(this.var__main_starting.ToString().ToLower(cul) == "true")).ToString(cul).ToLower(cul) == "true")
				{
					this.__main_checkothers();
				}
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_possible_selectionchanged");
				return "";
			}
		}

		/// <summary>
		/// Same guard as the hand-type handler. A new banker choice rebuilds the list so the
		/// two-pair range labels follow it.
		/// </summary>
		private string __main_banker_selectionchanged(string var__main_index, string var__main_value)
		{
			try
			{
				if ((!(this.var__main_starting.ToString().ToLower(cul) == "true")).ToString(cul).ToLower(cul) == "true")
				{
					this.__main_checkothers();
				}
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_banker_selectionchanged");
				return "";
			}
		}

		/// <summary>
		/// Maps a two-pair value range 0 to 3 to advice. For example, 1 gives "Keep together with
		/// K-high or better, otherwise split" and 3 gives "Split". Any other index leaves the
		/// strategy text unchanged.
		/// </summary>
		private string __main_dotwopairs(int var__main_index)
		{
			try
			{
				bool _main_do1 = false;
				string _main_sel1 = var__main_index.ToString(cul);
				while (true)
				{
					if (_main_sel1 == 0.ToString(cul))
					{
						this.__main_strategy.Text = this.var__main_keep + "Q" + this.var__main_highbetter;
						_main_do1 = true;
					}
					else if (_main_sel1 == 1.ToString(cul))
					{
						this.__main_strategy.Text = this.var__main_keep + "K" + this.var__main_highbetter;
						_main_do1 = true;
					}
					else if (_main_sel1 == 2.ToString(cul))
					{
						this.__main_strategy.Text = this.var__main_keep + "A" + this.var__main_highbetter;
						_main_do1 = true;
					}
					else if (_main_sel1 == 3.ToString(cul))
					{
						this.__main_strategy.Text = this.var__main_split;
						_main_do1 = true;
					}
					if (_main_do1 || !(_main_sel1 == ""))
						break;
					_main_sel1 = "0";
				}
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_dotwopairs");
				return "";
			}
		}

		/// <summary>
		/// Turns the chosen detail into advice. It first branches on the mode, then on the hand
		/// type, then on the detail index string passed in. Hand types without detail tables end
		/// the loop and leave the strategy text as __main_checkothers set it.
		/// </summary>
		private string __main_details_selectionchanged(string var__main_index, string var__main_value)
		{
			try
			{
				// Events raised while the list is empty, for example right after it is cleared,
				// are ignored.
				if (this.__main_details.Items.Count > 0)
				{
					if ((!(this.var__main_psfmode == "true")).ToString(cul).ToLower(cul) == "true")
					{
						bool _main_do1 = false;
						string _main_sel1 = this.__main_possible.SelectedIndex.ToString(cul);
						while (true)
						{
							// Normal-mode four of a kind: the eight details 0 to 7 map in order to
							// best low, pair in low, never split, keep together with 10-, Q-, K-
							// or A-high or better, and split.
							if (_main_sel1 == this.var__main_fourofakind.ToString(cul))
							{
								bool _main_do2 = false;
								string _main_sel2 = var__main_index;
								while (true)
								{
									if (_main_sel2 == "0")
									{
										this.__main_strategy.Text = this.var__main_bestlow;
										_main_do2 = true;
									}
									else if (_main_sel2 == "1")
									{
										this.__main_strategy.Text = this.var__main_pairlow;
										_main_do2 = true;
									}
									else if (_main_sel2 == "2")
									{
										this.__main_strategy.Text = "Never split";
										_main_do2 = true;
									}
									else if (_main_sel2 == "3")
									{
										this.__main_strategy.Text = this.var__main_keep + "10" + this.var__main_highbetter;
										_main_do2 = true;
									}
									else if (_main_sel2 == "4")
									{
										this.__main_strategy.Text = this.var__main_keep + "Q" + this.var__main_highbetter;
										_main_do2 = true;
									}
									else if (_main_sel2 == "5")
									{
										this.__main_strategy.Text = this.var__main_keep + "K" + this.var__main_highbetter;
										_main_do2 = true;
									}
									else if (_main_sel2 == "6")
									{
										this.__main_strategy.Text = this.var__main_keep + "A" + this.var__main_highbetter;
										_main_do2 = true;
									}
									else if (_main_sel2 == "7")
									{
										this.__main_strategy.Text = this.var__main_split;
										_main_do2 = true;
									}
									if (_main_do2 || !(_main_sel2 == ""))
										break;
									_main_sel2 = "0";
								}
								_main_do1 = true;
							}
							else if (_main_sel1 == var__main_threeofakind.ToString(cul))
							{
								bool _main_do3 = false;
								string _main_sel3 = var__main_index;
								while (true)
								{
									if (_main_sel3 == "0")
									{
										this.__main_strategy.Text = this.var__main_bestlow;
										_main_do3 = true;
									}
									else if (_main_sel3 == "1")
									{
										this.__main_strategy.Text = "Higher pair" + this.var__main_inlow;
										_main_do3 = true;
									}
									else if (_main_sel3 == "2")
									{
										this.__main_strategy.Text = "Pair" + this.var__main_inlow;
										_main_do3 = true;
									}
									else if (_main_sel3 == "3")
									{
										this.__main_strategy.Text = "A and highest kicker" + this.var__main_inlow;
										_main_do3 = true;
									}
									else if (_main_sel3 == "4")
									{
										this.__main_strategy.Text = "Highest kickers" + this.var__main_inlow;
										_main_do3 = true;
									}
									if (_main_do3 || !(_main_sel3 == ""))
										break;
									_main_sel3 = "0";
								}
								_main_do1 = true;
							}
							else if (_main_sel1 == var__main_twopair.ToString(cul))
							{
								// An empty index string becomes 0. Otherwise it is parsed with the
								// en-US culture and truncated to an int, so "2" becomes range 2.
								__main_dotwopairs((int)(var__main_index == "" ? 0 : double.Parse(var__main_index, cul)));
								_main_do1 = true;
							}
							else
							{
								// An empty hand index is retried as case "0"; any other unmatched
								// code, such as no pair or three pair, ends the loop.
								if (_main_sel1 == "")
								{
									_main_sel1 = "0";
									continue;
								}
								_main_do1 = true;
							}
							if (_main_do1 || !(_main_sel1 == ""))
								break;
							_main_sel1 = "0";
						}
					}
					else
					{
						bool _main_do4 = false;
						string _main_sel4 = this.__main_possible.SelectedIndex.ToString(cul);
						while (true)
						{
							// Straight/flush three of a kind: details 0 to 2 match the three
							// entries built for this mode, the last being "otherwise".
							if (_main_sel4 == this.var__main_threeofakind.ToString(cul))
							{
								bool _main_do5 = false;
								string _main_sel5 = var__main_index;
								while (true)
								{
									if (_main_sel5 == "0")
									{
										this.__main_strategy.Text = this.var__main_pairlow + this.var__main_withsf;
										_main_do5 = true;
									}
									else if (_main_sel5 == "1")
									{
										this.__main_strategy.Text = "AWild in low, Trips in high";
										_main_do5 = true;
									}
									else if (_main_sel5 == "2")
									{
										this.__main_strategy.Text = this.var__main_bestlow + this.var__main_withsf;
										_main_do5 = true;
									}
									if (_main_do5 || !(_main_sel5 == ""))
										break;
									_main_sel5 = "0";
								}
								_main_do4 = true;
							}
							else if (_main_sel4 == this.var__main_twopair.ToString(cul))
							{
								__main_dotwopairs((int)(var__main_index == "" ? 0 : double.Parse(var__main_index, cul)));
								_main_do4 = true;
							}
							else if (_main_sel4 == this.var__main_onepair.ToString(cul))
							{
								bool _main_do6 = false;
								string _main_sel6 = var__main_index;
								while (true)
								{
									if (_main_sel6 == "0")
									{
										this.__main_strategy.Text = "AK" + this.var__main_inlow;
										_main_do6 = true;
									}
									else if (_main_sel6 == "1")
									{
										this.__main_strategy.Text = this.var__main_bestlow + this.var__main_withsf;
										_main_do6 = true;
									}
									if (_main_do6 || !(_main_sel6 == ""))
										break;
									_main_sel6 = "0";
								}
								_main_do4 = true;
							}
							else
							{
								if (_main_sel4 == "")
								{
									_main_sel4 = "0";
									continue;
								}
								_main_do4 = true;
							}
							if (_main_do4 || !(_main_sel4 == ""))
								break;
							_main_sel4 = "0";
						}
					}
				}
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_details_selectionchanged");
				return "";
			}
		}

		/// <summary>
		/// Sets the handled flag to true for every key, whichever key it was; the key argument is
		/// not examined.
		/// </summary>
		private string __main_strategy_keypress(string var__main_key)
		{
			try
			{
				this.__main_strategy.handled = bool.Parse("true".ToLower(cul));
				return "";
			}
			catch (Exception exx)
			{
				ShowError(exx, "_main_strategy_keypress");
				return "";
			}
		}

		/// <summary>
		/// Registers the seven named handlers, then builds each control. For each one it sets
		/// position, size, colours and a 9-point font, adds it to the form and records it in
		/// htControls under its name.
		/// </summary>
		void initialize()
		{
			// Each delegate type matches the handler's argument count: del1 for the key press,
			// del2 for the index/value selection events, and del0 for handlers without arguments.
			htSubs.Add("__main_strategy_keypress", new del1(__main_strategy_keypress));
			htSubs.Add("__main_details_selectionchanged", new del2(__main_details_selectionchanged));
			htSubs.Add("__main_banker_selectionchanged", new del2(__main_banker_selectionchanged));
			htSubs.Add("__main_possible_selectionchanged", new del2(__main_possible_selectionchanged));
			htSubs.Add("__main_psfyes_click", new del0(__main_psfyes_click));
			htSubs.Add("__main_checkothers", new del0(__main_checkothers));
			htSubs.Add("__main_app_start", new del0(__main_app_start));
			this.__main_form1 = new CEnhancedForm(this);
			this.__main_form1.name = "__main_form1";
			this.__main_form1.Text = "Pai Gow Strategy";
			this.__main_form1.BackColor = Color.FromArgb(-2302756);
			// Paints the form's drawing surface with its back colour across the full width and
			// height.
			this.__main_form1.graphics.FillRectangle(new SolidBrush(this.__main_form1.BackColor), 0, 0, this.__main_form1.Width, this.__main_form1.Height);
			this.__main_form1.AddEvents();
			this.htControls.Add("__main_form1", __main_form1);
			this.__main_banker = new CEnhancedCombo(this);
			this.__main_banker.name = "__main_banker";
			this.__main_banker.Left = 5;
			this.__main_banker.Top = 105;
			this.__main_banker.Width = 65;
			this.__main_banker.Height = 22;
			this.__main_banker.Text = "";
			this.__main_banker.BackColor = Color.FromArgb(-1);
			this.__main_banker.ForeColor = Color.FromArgb(-16777216);
			this.__main_banker.Enabled = bool.Parse("true".ToLower(cul));
			// The banker label and combo start hidden. Only the two-pair branch of
			// __main_checkothers shows them.
			this.__main_banker.Visible = bool.Parse("false".ToLower(cul));
			this.__main_banker.Font = new Font(this.__main_banker.Font.Name, 9, this.__main_banker.Font.Style);
			// The order must match var__main_bankerd, var__main_bankerp and var__main_bankeri (0,
			// 1, 2).
			this.__main_banker.Items.Add("Dealer");
			this.__main_banker.Items.Add("Player");
			this.__main_banker.Items.Add("Ignore");
			this.__main_form1.Controls.Add(this.__main_banker);
			this.htControls.Add("__main_banker", __main_banker);
			this.__main_banker.AddEvents();
			this.__main_bankeris = new CEnhancedLabel(this);
			this.__main_bankeris.name = "__main_bankeris";
			this.__main_bankeris.Left = 5;
			this.__main_bankeris.Top = 90;
			this.__main_bankeris.Width = 65;
			this.__main_bankeris.Height = 20;
			this.__main_bankeris.Text = "Banker Is";
			this.__main_bankeris.BackColor = Color.FromArgb(-1644826);
			this.__main_bankeris.ForeColor = Color.FromArgb(-16777216);
			this.__main_bankeris.MyEnabled = bool.Parse("true".ToLower(cul));
			this.__main_bankeris.Visible = bool.Parse("false".ToLower(cul));
			this.__main_bankeris.Transparent = bool.Parse("false".ToLower(cul));
			this.__main_bankeris.Font = new Font(this.__main_bankeris.Font.Name, 9, this.__main_bankeris.Font.Style);
			this.__main_form1.Controls.Add(this.__main_bankeris);
			this.htControls.Add("__main_bankeris", __main_bankeris);
			this.__main_strategy = new CEnhancedTextBox(this);
			this.__main_strategy.name = "__main_strategy";
			this.__main_strategy.Left = 5;
			this.__main_strategy.Top = 225;
			this.__main_strategy.Width = 230;
			this.__main_strategy.Text = "";
			this.__main_strategy.BackColor = Color.FromArgb(-256);
			this.__main_strategy.ForeColor = Color.FromArgb(-16777216);
			this.__main_strategy.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_strategy.Visible = bool.Parse("true".ToLower(cul));
			this.__main_strategy.Height = 40;
			this.__main_strategy.Font = new Font(this.__main_strategy.Font.Name, 9, this.__main_strategy.Font.Style);
			this.__main_strategy.multiline = bool.Parse("true".ToLower(cul));
			this.__main_strategy.AddEvents();
			this.__main_form1.Controls.Add(this.__main_strategy);
			this.htControls.Add("__main_strategy", __main_strategy);
			this.__main_details = new CEnhancedCombo(this);
			this.__main_details.name = "__main_details";
			this.__main_details.Left = 88;
			this.__main_details.Top = 105;
			this.__main_details.Width = 145;
			this.__main_details.Height = 22;
			this.__main_details.Text = "";
			this.__main_details.BackColor = Color.FromArgb(-1);
			this.__main_details.ForeColor = Color.FromArgb(-16777216);
			this.__main_details.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_details.Visible = bool.Parse("false".ToLower(cul));
			this.__main_details.Font = new Font(this.__main_details.Font.Name, 9, this.__main_details.Font.Style);
			this.__main_form1.Controls.Add(this.__main_details);
			this.htControls.Add("__main_details", __main_details);
			this.__main_details.AddEvents();
			this.__main_values = new CEnhancedTextBox(this);
			this.__main_values.name = "__main_values";
			this.__main_values.Left = 5;
			this.__main_values.Top = 140;
			this.__main_values.Width = 235;
			// The hint behind the two-pair ranges. A pair of Jacks with a pair of 5s totals 11 + 5
			// = 16, which falls in "12 to 16". __main_checkothers hides it for every hand type
			// except two pair.
			this.__main_values.Text = "add value of  rank of each pair\r\n(2-10=pip total\r\nJ=11, Q=12, K=13, A=14)";
			this.__main_values.BackColor = Color.FromArgb(-2302756);
			this.__main_values.ForeColor = Color.FromArgb(-16777216);
			this.__main_values.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_values.Visible = bool.Parse("true".ToLower(cul));
			this.__main_values.Height = 55;
			this.__main_values.Font = new Font(this.__main_values.Font.Name, 9, this.__main_values.Font.Style);
			this.__main_values.multiline = bool.Parse("true".ToLower(cul));
			this.__main_values.AddEvents();
			this.__main_form1.Controls.Add(this.__main_values);
			this.htControls.Add("__main_values", __main_values);
			this.__main_possible = new CEnhancedCombo(this);
			this.__main_possible.name = "__main_possible";
			this.__main_possible.Left = 55;
			this.__main_possible.Top = 60;
			this.__main_possible.Width = 130;
			this.__main_possible.Height = 22;
			this.__main_possible.Text = "";
			this.__main_possible.BackColor = Color.FromArgb(-1);
			this.__main_possible.ForeColor = Color.FromArgb(-16777216);
			this.__main_possible.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_possible.Visible = bool.Parse("true".ToLower(cul));
			this.__main_possible.Font = new Font(this.__main_possible.Font.Name, 9, this.__main_possible.Font.Style);
			// The order must match the hand codes set in _globals, 0 for No Pair through 6 for 5
			// Aces. __main_psfyes_click depends on "4 of a Kind" and "5 Aces" being the last two
			// items.
			this.__main_possible.Items.Add("No Pair");
			this.__main_possible.Items.Add("1 Pair");
			this.__main_possible.Items.Add("2 Pairs");
			this.__main_possible.Items.Add("3 Pairs");
			this.__main_possible.Items.Add("3 of a Kind");
			this.__main_possible.Items.Add("4 of a Kind");
			this.__main_possible.Items.Add("5 Aces");
			this.__main_form1.Controls.Add(this.__main_possible);
			this.htControls.Add("__main_possible", __main_possible);
			this.__main_possible.AddEvents();
			this.__main_psfyes = new CEnhancedCheckBox(this);
			this.__main_psfyes.name = "__main_psfyes";
			this.__main_psfyes.Left = 35;
			this.__main_psfyes.Top = 5;
			this.__main_psfyes.Width = 170;
			this.__main_psfyes.Height = 25;
			this.__main_psfyes.Text = "Possible Straight or Flush";
			this.__main_psfyes.BackColor = Color.FromArgb(-1644826);
			this.__main_psfyes.ForeColor = Color.FromArgb(-16777216);
			this.__main_psfyes.Enabled = bool.Parse("true".ToLower(cul));
			this.__main_psfyes.Visible = bool.Parse("true".ToLower(cul));
			// Starting unchecked matches var__main_psfmode "false".
			this.__main_psfyes.Checked = bool.Parse("false".ToLower(cul));
			this.__main_psfyes.Font = new Font(this.__main_psfyes.Font.Name, 9, this.__main_psfyes.Font.Style);
			this.__main_psfyes.AddEvents();
			this.__main_form1.Controls.Add(this.__main_psfyes);
			this.htControls.Add("__main_psfyes", __main_psfyes);
			this.__main_label3 = new CEnhancedLabel(this);
			this.__main_label3.name = "__main_label3";
			this.__main_label3.Left = 0;
			this.__main_label3.Top = 205;
			this.__main_label3.Width = 55;
			this.__main_label3.Height = 25;
			this.__main_label3.Text = "Strategy";
			this.__main_label3.BackColor = Color.FromArgb(-1644826);
			this.__main_label3.ForeColor = Color.FromArgb(-16777216);
			this.__main_label3.MyEnabled = bool.Parse("true".ToLower(cul));
			this.__main_label3.Visible = bool.Parse("true".ToLower(cul));
			this.__main_label3.Transparent = bool.Parse("false".ToLower(cul));
			this.__main_label3.Font = new Font(this.__main_label3.Font.Name, 9, this.__main_label3.Font.Style);
			this.__main_form1.Controls.Add(this.__main_label3);
			this.htControls.Add("__main_label3", __main_label3);
			this.__main_detailslabel = new CEnhancedLabel(this);
			this.__main_detailslabel.name = "__main_detailslabel";
			this.__main_detailslabel.Left = 88;
			this.__main_detailslabel.Top = 90;
			this.__main_detailslabel.Width = 135;
			this.__main_detailslabel.Height = 20;
			// This text is replaced during start-up, because the no-pair branch that
			// __main_checkothers runs first sets this label.
			this.__main_detailslabel.Text = "No morel detals needed";
			this.__main_detailslabel.BackColor = Color.FromArgb(-1644826);
			this.__main_detailslabel.ForeColor = Color.FromArgb(-16777216);
			this.__main_detailslabel.MyEnabled = bool.Parse("true".ToLower(cul));
			this.__main_detailslabel.Visible = bool.Parse("true".ToLower(cul));
			this.__main_detailslabel.Transparent = bool.Parse("false".ToLower(cul));
			this.__main_detailslabel.Font = new Font(this.__main_detailslabel.Font.Name, 9, this.__main_detailslabel.Font.Style);
			this.__main_form1.Controls.Add(this.__main_detailslabel);
			this.htControls.Add("__main_detailslabel", __main_detailslabel);
			this.__main_label2 = new CEnhancedLabel(this);
			this.__main_label2.name = "__main_label2";
			this.__main_label2.Left = 30;
			this.__main_label2.Top = 35;
			this.__main_label2.Width = 185;
			this.__main_label2.Height = 25;
			this.__main_label2.Text = "Details or Other Possible Hands ";
			this.__main_label2.BackColor = Color.FromArgb(-1644826);
			this.__main_label2.ForeColor = Color.FromArgb(-16777216);
			this.__main_label2.MyEnabled = bool.Parse("true".ToLower(cul));
			this.__main_label2.Visible = bool.Parse("true".ToLower(cul));
			this.__main_label2.Transparent = bool.Parse("false".ToLower(cul));
			this.__main_label2.Font = new Font(this.__main_label2.Font.Name, 9, this.__main_label2.Font.Style);
			this.__main_form1.Controls.Add(this.__main_label2);
			this.htControls.Add("__main_label2", __main_label2);
		}

	}
}
