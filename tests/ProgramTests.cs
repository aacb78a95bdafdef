/*
 * Tests that run the whole b4p program with its message loop, drive its controls from an
 * Application.Idle handler, and check the texts, items and visibility that the program's subs set
 * in response. Run hooks Idle before constructing b4p and reads the running program from the
 * thread's "b4p" data slot. The step runs once, and then the main form is closed so the loop ends.
 * Each test gathers values into an ArrayList inside the step and asserts only after Run returns.
 * Any exception the step throws is caught and rethrown, wrapped, once the program has ended.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Mono's Windows Forms runs one message loop at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dbasic.Tests
{
	public class ProgramTests
	{
		private delegate void Step(b4p program);

		// Starts the program as Main does; once its message loop is idle, runs step on the running program,
		// then closes the main form. Returns the program after it has ended.
		private static b4p Run(Step step)
		{
			Exception failure = null;
			// The handler is declared as null first so that the anonymous method can refer to
			// itself when it unhooks.
			EventHandler idle = null;
			idle = delegate(object sender, EventArgs e)
			{
				// Idle fires every time the queue empties, including after the step's own changes,
				// so the handler unhooks itself first to make the step run only once.
				Application.Idle -= idle;
				b4p running = (b4p)Thread.GetData(Thread.GetNamedDataSlot("b4p"));
				try
				{
					step(running);
				}
				catch (Exception ex)
				{
					// The failure is kept rather than thrown into the message loop, and the form
					// is still closed so that the loop ends and the test does not hang.
					failure = ex;
				}
				running.mainForm.Close();
			};
			Application.Idle += idle;
			new b4p(new string[0]);
			// If the loop ended before Idle fired, the handler would otherwise stay hooked and run
			// this step on a later test's program.
			Application.Idle -= idle;
			if (failure != null)
				throw new Exception("The step failed while the program ran.", failure);
			// The program is read again after it has ended, so tests can inspect what closing left
			// behind, such as quitFlag.
			return (b4p)Thread.GetData(Thread.GetNamedDataSlot("b4p"));
		}

		private static ComboBox Combo(b4p program, string name)
		{
			return (ComboBox)program.htControls[name];
		}

		private static string Strategy(b4p program)
		{
			return ((TextBox)program.htControls["__main_strategy"]).Text;
		}

		private static string Items(ComboBox combo)
		{
			string[] items = new string[combo.Items.Count];
			combo.Items.CopyTo(items, 0);
			// Items "A" and "B" give "A|B".
			return string.Join("|", items);
		}

		// What a user's click on the check box does: Control.OnClick.
		private static void Click(Control control)
		{
			// OnClick is protected, so it is reached by reflection. It raises Click, which the
			// check box forwards to the program as its "click" event.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void FirstScreenAdvisesNoPair()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				seen.Add(program.mainForm.Text);
				seen.Add(Combo(program, "__main_possible").Text);
				seen.Add(((Control)program.htControls["__main_detailslabel"]).Text);
				seen.Add(Strategy(program));
				seen.Add(Combo(program, "__main_details").Visible);
			});
			Assert.Equal(new object[] { "Pai Gow Strategy", "No Pair", "No more details needed", "Best low hand", false }, seen.ToArray());
		}

		[Fact]
		public void ClosingTheMainFormEndsTheProgram()
		{
			b4p program = Run(delegate(b4p running)
			{
			});
			// Closing the main form makes the form call CloseProgram, which should set quitFlag
			// and empty htControls.
			Assert.True(program.quitFlag);
			Assert.Empty(program.htControls);
		}

		[Fact]
		public void HandTypeChangesTheAdvice()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				// Setting SelectedIndex raises SelectedIndexChanged at once. The combo passes it
				// on as "selectionchanged" with the index and text, so the strategy box is already
				// updated when the next line reads it.
				Combo(program, "__main_possible").SelectedIndex = 3;
				seen.Add(Strategy(program));
				seen.Add(Combo(program, "__main_details").Visible);
				Combo(program, "__main_possible").SelectedIndex = 6;
				seen.Add(Strategy(program));
			});
			Assert.Equal(new object[] { "Higher pair in low hand", false, "AA in low hand" }, seen.ToArray());
		}

		[Fact]
		public void DetailsOfFourOfAKind()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				Combo(program, "__main_possible").SelectedIndex = 5;
				seen.Add(Items(Combo(program, "__main_details")));
				seen.Add(Strategy(program));
				// Index 7 of the eight items listed in the assertion is "Qs, Ks, As".
				Combo(program, "__main_details").SelectedIndex = 7;
				seen.Add(Strategy(program));
			});
			Assert.Equal(new object[] { "+3 of a kind|+1 pair|2s, 3s, 4s|5s|6s|7s, 8s|9s, 10s, Js|Qs, Ks, As", "Best low hand", "Split" }, seen.ToArray());
		}

		[Fact]
		public void BankerChangesTwoPairValues()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				Combo(program, "__main_possible").SelectedIndex = 2;
				seen.Add(Combo(program, "__main_banker").Visible);
				seen.Add(((Control)program.htControls["__main_detailslabel"]).Text);
				seen.Add(Items(Combo(program, "__main_details")));
				// Index 1 of the banker combo moves the upper ranges by one: "12 to 16" becomes
				// "12 to 17".
				Combo(program, "__main_banker").SelectedIndex = 1;
				seen.Add(Items(Combo(program, "__main_details")));
				Combo(program, "__main_details").SelectedIndex = 2;
				seen.Add(Strategy(program));
			});
			Assert.Equal(new object[] { true, "Two pair total value", "6 or less|7 to 11|12 to 16|17 or more", "6 or less|7 to 11|12 to 17|18 or more", "Keep together with A-high or better, otherwise split" }, seen.ToArray());
		}

		[Fact]
		public void PossibleStraightOrFlushChangesTheHands()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				// Ticking the box replaces "4 of a Kind" and "5 Aces" with "4 Aces". The second
				// click restores the original list.
				Click((Control)program.htControls["__main_psfyes"]);
				seen.Add(Items(Combo(program, "__main_possible")));
				Combo(program, "__main_possible").SelectedIndex = 1;
				seen.Add(Items(Combo(program, "__main_details")));
				seen.Add(Strategy(program));
				Click((Control)program.htControls["__main_psfyes"]);
				seen.Add(Items(Combo(program, "__main_possible")));
			});
			Assert.Equal(new object[] { "No Pair|1 Pair|2 Pairs|3 Pairs|3 of a Kind|4 Aces", "9s, 10s, Js, Qs with AK|otherwise", "AK in low hand", "No Pair|1 Pair|2 Pairs|3 Pairs|3 of a Kind|4 of a Kind|5 Aces" }, seen.ToArray());
		}

		[Fact]
		public void TickingWithFiveAcesSelectsFourAces()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				// Index 6 is "5 Aces", which the ticked list lacks, so the assertion expects "4
				// Aces" to be selected instead.
				Combo(program, "__main_possible").SelectedIndex = 6;
				Click((Control)program.htControls["__main_psfyes"]);
				seen.Add(Combo(program, "__main_possible").Text);
				seen.Add(Strategy(program));
			});
			Assert.Equal(new object[] { "4 Aces", "AA in low hand" }, seen.ToArray());
		}

		[Fact]
		public void StrategyBoxSwallowsTypedKeys()
		{
			ArrayList seen = new ArrayList();
			Run(delegate(b4p program)
			{
				TextBox strategy = (TextBox)program.htControls["__main_strategy"];
				// 0x0102 is the Win32 WM_CHAR message. Passing it through WndProc raises KeyPress,
				// and the text box then marks the key handled according to the program's handled
				// flag, so the text stays unchanged.
				Message typed = Message.Create(strategy.Handle, 0x0102, (IntPtr)'x', IntPtr.Zero);
				typeof(TextBox).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strategy, new object[] { typed });
				seen.Add(strategy.Text);
			});
			Assert.Equal(new object[] { "Best low hand" }, seen.ToArray());
		}
	}
}
