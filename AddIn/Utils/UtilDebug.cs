/*
 * Lists the method names of the given actions in a window inside AddIn.ExecSafe and runs the one
 * the user picks.
 */
using System;
using System.Windows.Forms;
using System.Windows;
using System.Linq;

namespace Teldetix.Utils
{
    public static class UtilDebug
    {
        public static void PromptToChoose(Action[] actions)
        {
            AddIn.ExecSafe(delegate()
            {
                MethodsListWindow window = new MethodsListWindow
                {
                    Methods = actions.Select(a => a.Method.Name).ToArray()
                };
                // ShowDialog returns bool?, so both false and null end the run with
                // UserEndException.
                if (window.ShowDialog() != true)
                {
                    throw new UserEndException();
                }
                // Methods keeps the order of actions, so SelectedIndex points straight into
                // actions.
                actions[window.SelectedIndex]();
            });
        }
    }
}
