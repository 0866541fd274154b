/*
 * Wraps one Windows Forms control and re-raises eight of its events (enabled, parent, text, focus
 * and key events) through events of its own. The constructor subscribes to the control, and each
 * private handler forwards to its own subscribers. Every forwarded event passes the same
 * two-element array as sender, holding this wrapper and a string naming the event, and passes null
 * EventArgs. The key handlers first copy key state into fields that the read-only properties
 * expose, so subscribers read key details from the wrapper rather than from event args. Dispose
 * drops all subscribers and detaches from the control.
 */
using System;
using System.Windows.Forms;

namespace ControlEvents
{
	public class ControlEvents : IDisposable
	{
		/// <summary>
		/// Shared sender array: slot 0 is this wrapper and slot 1 the name of the event being
		/// raised. Slot 1 is overwritten before each raise, so a handler that keeps the array will
		/// later see other names.
		/// </summary>
		object[] eventObject;
		Control Ctrl;
		bool eAlt;
		bool eControl;
		bool eShift;
		/// <summary>
		/// Key values are stored as doubles converted from the int form of the Keys values. For
		/// example, Shift+A gives KeyCode 65 and KeyData 65601, which is 65 plus Shift's 65536.
		/// </summary>
		double eModifiers;
		double eKeyCode;
		double eKeyData;
		/// <summary>
		/// Set only by KeyPress, from the typed character. For example, 'a' becomes 97.
		/// </summary>
		double eKeyChar;
		public bool Alt
		{
			get { return eAlt; }
		}
		public bool Control
		{
			get { return eControl; }
		}
		public bool Shift
		{
			get { return eShift; }
		}
		public double Modifiers
		{
			get { return eModifiers; }
		}
		public double KeyCode
		{
			get { return eKeyCode; }
		}
		public double KeyData
		{
			get { return eKeyData; }
		}
		public double KeyChar
		{
			get { return eKeyChar; }
		}
		public Control ControlREf
		{
			get { return Ctrl; }
		}
		public double DLLVersion
		{
			get { return 2.0; }
		}
		public ControlEvents(Control Target)
		{
			Ctrl = Target;
			// Slot 1 holds a single space until the first event is raised.
			eventObject = new object[] { this, " " };
			Ctrl.EnabledChanged += new EventHandler(EnabledChangedEvent);
			Ctrl.ParentChanged += new EventHandler(ParentChangedEvent);
			Ctrl.TextChanged += new EventHandler(TextChangedEvent);
			Ctrl.GotFocus += new EventHandler(GotFocusEvent);
			Ctrl.LostFocus += new EventHandler(LostFocusEvent);
			Ctrl.KeyDown += new KeyEventHandler(KeyDownEvent);
			Ctrl.KeyPress += new KeyPressEventHandler(KeyPressEvent);
			Ctrl.KeyUp += new KeyEventHandler(KeyUpEvent);
		}
		event EventHandler EnabledChangedHandler;
		public event EventHandler EnabledChanged
		{
			add { EnabledChangedHandler += value; }
			remove { EnabledChangedHandler -= value; }
		}
		/// <summary>
		/// Each forwarder raises only when it has subscribers, and passes the shared array as
		/// sender with null EventArgs. Handlers must therefore read the event name from slot 1 of
		/// the array.
		/// </summary>
		void EnabledChangedEvent(object sender, EventArgs e)
		{
			if (EnabledChangedHandler != null)
			{
				eventObject[1] = "EnabledChanged";
				EnabledChangedHandler(eventObject, null);
			}
		}
		event EventHandler ParentChangedHandler;
		public event EventHandler ParentChanged
		{
			add { ParentChangedHandler += value; }
			remove { ParentChangedHandler -= value; }
		}
		void ParentChangedEvent(object sender, EventArgs e)
		{
			if (ParentChangedHandler != null)
			{
				eventObject[1] = "ParentChangedEvent";
				ParentChangedHandler(eventObject, null);
			}
		}
		event EventHandler TextChangedHandler;
		public event EventHandler TextChanged
		{
			add { TextChangedHandler += value; }
			remove { TextChangedHandler -= value; }
		}
		void TextChangedEvent(object sender, EventArgs e)
		{
			if (TextChangedHandler != null)
			{
				eventObject[1] = "TextChanged";
				TextChangedHandler(eventObject, null);
			}
		}
		event EventHandler GotFocusHandler;
		public event EventHandler GotFocus
		{
			add { GotFocusHandler += value; }
			remove { GotFocusHandler -= value; }
		}
		void GotFocusEvent(object sender, EventArgs e)
		{
			if (GotFocusHandler != null)
			{
				eventObject[1] = "GotFocus";
				GotFocusHandler(eventObject, null);
			}
		}
		event EventHandler LostFocusHandler;
		public event EventHandler LostFocus
		{
			add { LostFocusHandler += value; }
			remove { LostFocusHandler -= value; }
		}
		void LostFocusEvent(object sender, EventArgs e)
		{
			if (LostFocusHandler != null)
			{
				eventObject[1] = "LostFocus";
				LostFocusHandler(eventObject, null);
			}
		}
		event EventHandler KeyDownHandler;
		public event EventHandler KeyDown
		{
			add { KeyDownHandler += value; }
			remove { KeyDownHandler -= value; }
		}
		void KeyDownEvent(object sender, KeyEventArgs e)
		{
			// Key fields are refreshed only when a KeyDown subscriber exists. Without one, the
			// properties keep the values from the last KeyUp or KeyDown that was forwarded.
			if (KeyDownHandler != null)
			{
				eAlt = e.Alt;
				eControl = e.Control;
				eShift = e.Shift;
				eModifiers = (int)e.Modifiers;
				eKeyCode = (int)e.KeyCode;
				eKeyData = (int)e.KeyData;
				eventObject[1] = "KeyDown";
				KeyDownHandler(eventObject, null);
			}
		}
		event EventHandler KeyPressHandler;
		public event EventHandler KeyPress
		{
			add { KeyPressHandler += value; }
			remove { KeyPressHandler -= value; }
		}
		void KeyPressEvent(object sender, KeyPressEventArgs e)
		{
			if (KeyPressHandler != null)
			{
				// Modifier and key-code fields are left unchanged here, so during KeyPress they
				// still hold the values from the last forwarded KeyDown or KeyUp.
				eKeyChar = e.KeyChar;
				eventObject[1] = "KeyPress";
				KeyPressHandler(eventObject, null);
			}
		}
		event EventHandler KeyUpHandler;
		public event EventHandler KeyUp
		{
			add { KeyUpHandler += value; }
			remove { KeyUpHandler -= value; }
		}
		void KeyUpEvent(object sender, KeyEventArgs e)
		{
			if (KeyUpHandler != null)
			{
				eAlt = e.Alt;
				eControl = e.Control;
				eShift = e.Shift;
				eModifiers = (int)e.Modifiers;
				eKeyCode = (int)e.KeyCode;
				eKeyData = (int)e.KeyData;
				eventObject[1] = "KeyUp";
				KeyUpHandler(eventObject, null);
			}
		}
		/// <summary>
		/// The new delegate instances remove the ones added in the constructor, because delegates
		/// compare equal by target and method.
		/// </summary>
		public void Dispose()
		{
			EnabledChangedHandler = null;
			ParentChangedHandler = null;
			TextChangedHandler = null;
			GotFocusHandler = null;
			LostFocusHandler = null;
			KeyDownHandler = null;
			KeyPressHandler = null;
			KeyUpHandler = null;
			Ctrl.EnabledChanged -= new EventHandler(EnabledChangedEvent);
			Ctrl.ParentChanged -= new EventHandler(ParentChangedEvent);
			Ctrl.TextChanged -= new EventHandler(TextChangedEvent);
			Ctrl.GotFocus -= new EventHandler(GotFocusEvent);
			Ctrl.LostFocus -= new EventHandler(LostFocusEvent);
			Ctrl.KeyDown -= new KeyEventHandler(KeyDownEvent);
			Ctrl.KeyPress -= new KeyPressEventHandler(KeyPressEvent);
			Ctrl.KeyUp -= new KeyEventHandler(KeyUpEvent);
		}
	}
}
