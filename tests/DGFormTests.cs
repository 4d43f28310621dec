/*
 * Tests DGForm's events and properties by showing real forms on the test thread and running the
 * Windows message loop with PumpUntil until the expected handler calls arrive. Handlers only
 * record into lists, and the asserts run after pumping, so a missing event ends as an empty list
 * after the two-second limit instead of a hang. Parallel test runs are turned off for the
 * assembly, so the forms and the static to020.GCL_Vars collection are used by one test at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DGFrm;
using SBSTools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DGFrm.Tests
{
    public class DGFormTests
    {
        /// <summary>
        /// Runs the message loop until the condition holds or two seconds pass.
        /// </summary>
        private static void PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(2);
            // The condition is checked before each pump, so one that already holds returns at
            // once; a timeout returns quietly and leaves the failure to the assert that follows.
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void ShownRaisesOnChildModalWithStartMode()
        {
            using (DGForm form = new DGForm())
            {
                List<object> senders = new List<object>();
                List<ksShowControl> modes = new List<ksShowControl>();
                form.OnChildModal += (sender, mode) => { senders.Add(sender); modes.Add(mode); };
                form.Show();
                PumpUntil(() => senders.Count > 0);
                Assert.Same(form, Assert.Single(senders));
                Assert.Equal(form.ShowControlStart, Assert.Single(modes));
            }
        }

        [Fact]
        public void ClosedRaisesOnChildModalOnlyWhenTheCloseIsFinal()
        {
            using (DGForm form = new DGForm())
            {
                List<ksShowControl> modes = new List<ksShowControl>();
                bool cancel = true;
                form.FormClosing += (sender, e) => e.Cancel = cancel;
                form.OnChildModal += (sender, mode) => modes.Add(mode);
                form.Show();
                PumpUntil(() => modes.Count > 0);
                // Drops the entry raised by showing, so the list only collects what the close
                // attempts raise.
                modes.Clear();
                // The FormClosing handler cancels this close, so the pump runs its full two
                // seconds and the list must stay empty.
                form.Close();
                PumpUntil(() => modes.Count > 0);
                Assert.Empty(modes);
                cancel = false;
                // With cancel now false the close goes through, and exactly one OnChildModal with
                // ShowControlClose is expected.
                form.Close();
                PumpUntil(() => modes.Count > 0);
                Assert.Equal(form.ShowControlClose, Assert.Single(modes));
            }
        }

        [Fact]
        public void ActivatedRaisesOnNodePositionWithTheNodeAsString()
        {
            using (DGForm form = new DGForm())
            {
                List<string> nodes = new List<string>();
                // A number rather than a string is assigned, and the event is expected to carry
                // its string form, "42".
                form.NodePosition = 42;
                form.OnNodePosition += (sender, node) => { Assert.Same(form, sender); nodes.Add(node); };
                form.Show();
                form.Activate();
                PumpUntil(() => nodes.Count > 0);
                Assert.Equal("42", Assert.Single(nodes));
            }
        }

        [Fact]
        public void NullNodePositionReadsBackEmpty()
        {
            using (DGForm form = new DGForm())
            {
                form.NodePosition = null;
                Assert.Equal("", form.NodePosition);
            }
        }

        [Fact]
        public void EveryScreenSharesTheGlobalCollection()
        {
            using (DGForm first = new DGForm())
            using (DGForm second = new DGForm())
            {
                first.Show();
                second.Show();
                // The item is "shared" and the key is the test's name; the finally removes that
                // key so the static collection keeps no leftover entry for later tests or another
                // run.
                first.GCLVars.Add("shared", "EveryScreenSharesTheGlobalCollection");
                try
                {
                    Assert.Equal("shared", second.GCLVars["EveryScreenSharesTheGlobalCollection"]);
                    // Assert.Same checks reference identity: second's GCLVars must be the static
                    // collection itself, not an equal copy.
                    Assert.Same(to020.GCL_Vars, second.GCLVars);
                }
                finally
                {
                    to020.GCL_Vars.Remove("EveryScreenSharesTheGlobalCollection");
                }
            }
        }

        [Fact]
        public void RemovedHandlersAreNoLongerCalledAndTheOthersStillAre()
        {
            using (DGForm form = new DGForm())
            {
                List<string> calls = new List<string>();
                DGForm.OnChildModalEventHandler removedModal = (sender, mode) => calls.Add("removed modal");
                DGForm.OnNodePositionEventHandler removedNode = (sender, node) => calls.Add("removed node");
                form.OnChildModal += removedModal;
                form.OnChildModal += (sender, mode) => calls.Add("modal");
                form.OnNodePosition += removedNode;
                form.OnNodePosition += (sender, node) => calls.Add("node");
                // The handler added first for each event is removed, leaving the one added after
                // it.
                form.OnChildModal -= removedModal;
                form.OnNodePosition -= removedNode;
                form.Show();
                form.Activate();
                // A removed handler that still fired would add an extra entry or change the order,
                // and the equality, which also checks order, would fail.
                PumpUntil(() => calls.Count >= 2);
                Assert.Equal(new[] { "modal", "node" }, calls);
            }
        }
    }
}
