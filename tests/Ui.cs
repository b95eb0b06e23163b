using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Drives the modal dialogs that a screen opens while a test's action runs. Each new modal form
/// goes, in order, to the next handler; message boxes are recorded in Messages and answered with
/// Answer; forms left without a handler are closed.
/// </summary>
public class Ui
{
	public readonly List<string> Messages = new List<string>();
	private DialogResult Answer;
	private readonly Queue<Action<Form>> Handlers;
	private readonly List<Form> Seen = new List<Form>();
	private readonly List<Timer> Timers = new List<Timer>();
	private Exception Failure;
	// Only the innermost Run drives dialogs, so a test's nested Run gets the dialogs it opens.
	private static Ui Active;

	private Ui(Action<Form>[] handlers)
	{
		Handlers = new Queue<Action<Form>>(handlers);
		Seen.AddRange(Open());
	}

	public static Ui Run(Action act, params Action<Form>[] handlers)
	{
		return Run(DialogResult.OK, act, handlers);
	}

	public static Ui Run(DialogResult answer, Action act, params Action<Form>[] handlers)
	{
		Ui ui = new Ui(handlers);
		ui.Answer = answer;
		Ui outer = Active;
		Active = ui;
		ui.StartTimer();
		try
		{
			act();
		}
		finally
		{
			Active = outer;
			foreach (Timer timer in ui.Timers)
				timer.Dispose();
		}
		if (ui.Failure != null)
			throw new Exception("A dialog's handler failed", ui.Failure);
		return ui;
	}

	// A timer does not tick again while its own tick runs a nested dialog, so each handler gets
	// a fresh timer for the dialogs it opens.
	private void StartTimer()
	{
		Timer timer = new Timer();
		timer.Interval = 50;
		timer.Tick += Tick;
		timer.Start();
		Timers.Add(timer);
	}

	private void Tick(object sender, EventArgs e)
	{
		if (Active != this)
			return;
		List<Form> forms = new List<Form>();
		foreach (Form form in Open())
			if (form.Modal && form.Visible && !Seen.Contains(form))
				forms.Add(form);
		// Message boxes first: one can be open under a dialog that is still loading.
		bool answered = false;
		foreach (Form form in forms)
		{
			FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (text != null)
			{
				Seen.Add(form);
				Messages.Add((string)text.GetValue(form));
				form.DialogResult = Answer;
				answered = true;
			}
		}
		if (answered || forms.Count == 0)
			return;
		Form dialog = forms[0];
		Seen.Add(dialog);
		StartTimer();
		try
		{
			if (Handlers.Count > 0)
				Handlers.Dequeue()(dialog);
		}
		catch (Exception x)
		{
			Failure = Failure ?? x;
		}
		if (dialog.DialogResult == DialogResult.None)
			dialog.Close();
	}

	private static IEnumerable<Form> Open()
	{
		foreach (Form form in Application.OpenForms)
			yield return form;
	}

	public static T Find<T>(Control parent, string name) where T : Control
	{
		return (T)parent.Controls.Find(name, true)[0];
	}

	public static void Click(Control parent, string name)
	{
		Find<Button>(parent, name).PerformClick();
	}

	/// <summary>Clicks a menu item by its path of texts, e.g. "&amp;File", "&amp;Save".</summary>
	public static void Menu(Form form, params string[] path)
	{
		Menu.MenuItemCollection items = form.Menu.MenuItems;
		MenuItem item = null;
		foreach (string text in path)
		{
			foreach (MenuItem candidate in items)
				if (candidate.Text.Replace("&", "").TrimEnd('.') == text)
					item = candidate;
			items = item.MenuItems;
		}
		item.PerformClick();
	}
}
