/*
 * Drives DGForm screens without Application.Run: each Show, Activate and Close is followed by a
 * Pump call, so the form's events are handled and printed before the next step starts.
 */
using System;
using System.Windows.Forms;
using DGFrm;

namespace DGFrmExample
{
    /// <summary>
    /// A host's part: opens two DGForm screens, prints every event they raise, shares one
    /// global item between them and closes both.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            DGForm first = Open("first", "1.2");
            DGForm second = Open("second", "1.3");
            first.Activate();
            Pump();
            second.Activate();
            Pump();
            first.GCLVars.Add("added through first", "Item");
            // The key was added through first but is read through second, so the value only prints
            // if both forms expose the same collection.
            Console.WriteLine("second reads Item: " + second.GCLVars["Item"]);
            first.Close();
            second.Close();
            Pump();
        }

        private static DGForm Open(string textId, string nodePosition)
        {
            DGForm form = new DGForm();
            form.TextId = textId;
            form.Text = textId;
            form.NodePosition = nodePosition;
            // Each handler casts sender back to DGForm to print which screen raised the event.
            form.OnChildModal += (sender, mode) => Console.WriteLine(((DGForm)sender).TextId + ": OnChildModal " + mode);
            form.OnNodePosition += (sender, node) => Console.WriteLine(((DGForm)sender).TextId + ": OnNodePosition " + node);
            form.Show();
            Pump();
            return form;
        }

        private static void Pump()
        {
            // Fifty rounds of DoEvents with 10 ms sleeps give the message loop about half a second
            // to handle pending messages.
            for (int i = 0; i < 50; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
