/*
 * Tests the ControlEvents helper against real WinForms controls. Change and focus events are
 * driven through a shown form, and key events through a TextBox subclass. Each test records what
 * its handler sees, in the order raised, including the key state read from the helper during each
 * event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ControlEvents.Tests
{
	public class ControlEventsTests
	{
		/// <summary>
		/// OnKeyDown, OnKeyPress and OnKeyUp are protected, so this subclass can raise one key
		/// stroke in order without a window or keyboard focus.
		/// </summary>
		class KeyBox : TextBox
		{
			public void Press(KeyEventArgs down, char press, KeyEventArgs up)
			{
				OnKeyDown(down);
				OnKeyPress(new KeyPressEventArgs(press));
				OnKeyUp(up);
			}
		}
		static void SubscribeAll(ControlEvents helper, EventHandler handler)
		{
			helper.EnabledChanged += handler;
			helper.ParentChanged += handler;
			helper.TextChanged += handler;
			helper.GotFocus += handler;
			helper.LostFocus += handler;
			helper.KeyDown += handler;
			helper.KeyPress += handler;
			helper.KeyUp += handler;
		}
		// Adds the box to a shown form behind a button, moves the focus to it and away, then
		// changes its Text and Enabled.
		static void Drive(TextBox box)
		{
			using (Form form = new Form())
			{
				Button other = new Button();
				form.Controls.Add(other);
				form.Controls.Add(box);
				form.Show();
				// DoEvents lets the form handle pending messages, so each focus change is complete
				// before the next step.
				Application.DoEvents();
				box.Focus();
				Application.DoEvents();
				other.Focus();
				Application.DoEvents();
				box.Text = "changed";
				box.Enabled = false;
			}
		}
		[Fact]
		public void ChangeAndFocusEventsReachHandlersWithTheirKinds()
		{
			TextBox box = new TextBox();
			ControlEvents helper = new ControlEvents(box);
			List<string> seen = new List<string>();
			SubscribeAll(helper, (sender, e) =>
			{
				object[] slots = (object[])sender;
				// A handler should get the helper in slot 0 and null event args. Anything else
				// tags the entry, so the sequence assertion fails.
				seen.Add(slots[1] + (slots[0] == helper && e == null ? "" : " with wrong sender or args"));
			});
			Drive(box);
			// ParentChanged comes first, from adding the box to the form. Its kind is named
			// "ParentChangedEvent", unlike the others.
			Assert.Equal(new[] { "ParentChangedEvent", "GotFocus", "LostFocus", "TextChanged", "EnabledChanged" }, seen);
			Assert.Same(box, helper.ControlREf);
		}
		[Fact]
		public void KeyEventsSetTheKeyStateTheHandlersRead()
		{
			KeyBox box = new KeyBox();
			ControlEvents helper = new ControlEvents(box);
			List<string> seen = new List<string>();
			SubscribeAll(helper, (sender, e) => seen.Add(string.Join(" ", ((object[])sender)[1], helper.KeyCode,
				helper.Modifiers, helper.KeyData, helper.KeyChar, helper.Alt, helper.Control, helper.Shift)));
			box.Press(new KeyEventArgs(Keys.Control | Keys.A), 'a', new KeyEventArgs(Keys.Alt | Keys.Shift | Keys.B));
			// Keys.Control is 131072 and A is 65, so KeyData is 131137. Alt plus Shift is 262144 +
			// 65536 = 327680, and adding B (66) gives 327746. KeyChar is still 97 after KeyUp, so
			// the helper keeps it between events.
			Assert.Equal(new[]
			{
				"KeyDown 65 131072 131137 0 False True False",
				"KeyPress 65 131072 131137 97 False True False",
				"KeyUp 66 327680 327746 97 True False True"
			}, seen);
		}
		[Fact]
		public void DisposeDetachesEveryHandlerFromTheControl()
		{
			KeyBox box = new KeyBox();
			ControlEvents helper = new ControlEvents(box);
			int raised = 0;
			SubscribeAll(helper, (sender, e) => raised++);
			helper.Dispose();
			// Handlers added after Dispose show that the helper no longer listens to the box.
			SubscribeAll(helper, (sender, e) => raised++);
			Drive(box);
			box.Press(new KeyEventArgs(Keys.A), 'a', new KeyEventArgs(Keys.A));
			// Dispose is called a second time here, and the count must still be zero.
			helper.Dispose();
			Assert.Equal(0, raised);
		}
	}
}
