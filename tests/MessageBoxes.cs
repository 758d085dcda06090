using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs an action and closes every message box it shows, returning their captions.
/// </summary>
static class MessageBoxes
{
	public static List<string> Dismiss(Action action)
	{
		List<string> captions = new List<string>();
		using (Timer timer = new Timer())
		{
			timer.Interval = 20;
			timer.Tick += delegate
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					captions.Add(box.Text);
					box.Close();
				}
			};
			timer.Start();
			action();
		}
		return captions;
	}
}
