/*
 * Main builds a TextBox, wraps it in the ControlEvents helper, routes all eight helper events to
 * the one Show handler, adds a Toggle button and runs the form. Show prints the event kind and the
 * helper's current key state.
 */
using System;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Wraps a TextBox and writes a line to the console for each event that the helper raises.
	/// The Button toggles the TextBox's Enabled.
	/// </summary>
	static class Program
	{
		static void Show(object sender, EventArgs e)
		{
			// The helper passes an object array as sender instead of the control: slot 0 is the
			// helper itself, and slot 1 names the event kind.
			object[] slots = (object[])sender;
			ControlEvents.ControlEvents helper = (ControlEvents.ControlEvents)slots[0];
			Console.WriteLine("{0}: KeyCode {1}, Modifiers {2}, KeyData {3}, KeyChar {4}, Alt {5}, Control {6}, Shift {7}",
				slots[1], helper.KeyCode, helper.Modifiers, helper.KeyData, helper.KeyChar, helper.Alt, helper.Control, helper.Shift);
		}
		[STAThread]
		static void Main()
		{
			TextBox textBox = new TextBox();
			ControlEvents.ControlEvents helper = new ControlEvents.ControlEvents(textBox);
			helper.EnabledChanged += Show;
			helper.ParentChanged += Show;
			helper.TextChanged += Show;
			helper.GotFocus += Show;
			helper.LostFocus += Show;
			helper.KeyDown += Show;
			helper.KeyPress += Show;
			helper.KeyUp += Show;
			Button button = new Button();
			button.Text = "Toggle";
			// Both controls would otherwise sit at the form's top-left corner, so this moves the
			// button below the TextBox.
			button.Top = 30;
			button.Click += delegate { textBox.Enabled = !textBox.Enabled; };
			Form form = new Form();
			form.Text = "ControlEvents example";
			form.Controls.Add(textBox);
			form.Controls.Add(button);
			// Disposing on close stops the helper from raising events for the TextBox.
			form.FormClosed += delegate { helper.Dispose(); };
			Application.Run(form);
		}
	}
}
