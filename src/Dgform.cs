/*
 * Base form that carries caller-supplied settings in public fields and reports its lifecycle
 * through two custom events. When the form is shown, it raises OnChildModal with ShowControlStart.
 * After it closes, it raises OnChildModal again with ShowControlClose. Every time it is activated,
 * it raises OnNodePosition with the current NodePosition string. Subscribers attach and detach
 * through lock-free accessors that swap the delegate field by compare-and-exchange.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SBSTools;
using ks008_TreeLV;

namespace DGFrm
{
    public class DGForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Backing store for NodePosition; it starts empty and the setter keeps it non-null, so
        /// OnNodePosition subscribers never receive null.
        /// </summary>
        private string FNodePosition = "";
        /// <summary>
        /// Passed to OnChildModal subscribers when the form is first shown, while ShowControlClose
        /// is passed after it closes; both default to Modal_Left.
        /// </summary>
        public SBSTools.ksShowControl ShowControlStart = SBSTools.ksShowControl.Modal_Left;
        public SBSTools.ksShowControl ShowControlClose = SBSTools.ksShowControl.Modal_Left;
        public System.Windows.Forms.Form ParentFrm = null;
        public string TextId;
        public string TableView;
        public string Param3 = "";
        public string Param4 = "";
        public string Param5 = "";
        public string Param6 = "";
        public string Param7 = "";
        public string Param8 = "";
        public string Param9 = "";
        public int BenRecht = 5;
        public string SingleApp = "";
        public StatusStrip SS_ = null;
        public ImageList IL_Images;
        public ks008.TreeObject TreOb = null;
        public string HeadLine = "";
        public bool ReadOnlyRecord = false;
        public string XMLData;
        public Microsoft.VisualBasic.Collection GCLVars = SBSTools.to020.GCL_Vars;

        /// <summary>
        /// Routes the form's own Shown, FormClosing, FormClosed and Activated events to the private
        /// handlers below, which forward them to this class's subscribers.
        /// </summary>
        public DGForm() : base()
        {
            base.Shown += new System.EventHandler(DGForm_Shown);
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DGForm_FormClosing);
            base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(DGForm_FormClosed);
            base.Activated += new System.EventHandler(DGForm_Activated);
        }

        public delegate void OnChildModalEventHandler(object ASender, SBSTools.ksShowControl AShowControl);
        private OnChildModalEventHandler OnChildModalEvent;
        public event OnChildModalEventHandler OnChildModal
        {
            add
            {
                // Lock-free add: take a snapshot, build the combined delegate, and publish it only
                // if the field still holds that snapshot; if another thread changed it meanwhile,
                // the loop retries with the fresh value. Combining with a null snapshot yields
                // just the new handler.
                OnChildModalEventHandler handler = OnChildModalEvent;
                OnChildModalEventHandler handler2;
                do
                {
                    handler2 = handler;
                    OnChildModalEventHandler handler3 = (OnChildModalEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref OnChildModalEvent, handler3, handler2);
                } while ((handler != handler2));
            }
            remove
            {
                OnChildModalEventHandler handler = OnChildModalEvent;
                OnChildModalEventHandler handler2;
                do
                {
                    handler2 = handler;
                    // Delegate.Remove returns the list unchanged when the handler was never
                    // subscribed, so the exchange then succeeds with no effect; removing the last
                    // handler leaves the field null.
                    OnChildModalEventHandler handler3 = (OnChildModalEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref OnChildModalEvent, handler3, handler2);
                } while ((handler != handler2));
            }
        }

        public delegate void OnNodePositionEventHandler(object ASender, string ANodePosition);
        private OnNodePositionEventHandler OnNodePositionEvent;
        public event OnNodePositionEventHandler OnNodePosition
        {
            add
            {
                OnNodePositionEventHandler handler = OnNodePositionEvent;
                OnNodePositionEventHandler handler2;
                do
                {
                    handler2 = handler;
                    OnNodePositionEventHandler handler3 = (OnNodePositionEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref OnNodePositionEvent, handler3, handler2);
                } while ((handler != handler2));
            }
            remove
            {
                OnNodePositionEventHandler handler = OnNodePositionEvent;
                OnNodePositionEventHandler handler2;
                do
                {
                    handler2 = handler;
                    OnNodePositionEventHandler handler3 = (OnNodePositionEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref OnNodePositionEvent, handler3, handler2);
                } while ((handler != handler2));
            }
        }

        /// <summary>
        /// Typed as object but always stored as a string; a null value, which Conversions.ToString
        /// leaves null, is stored as an empty string.
        /// </summary>
        public object NodePosition
        {
            get { return FNodePosition; }
            // For example, setting 42 stores "42", and the getter then returns that string rather
            // than the original integer.
            set { FNodePosition = Conversions.ToString(value) ?? ""; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = this.Parent.ClientSize;
            this.Name = "DGForm";
            this.ResumeLayout(false);
        }

        private void DGForm_Shown(object sender, EventArgs e)
        {
            // Copying the field to a local first means an unsubscribe on another thread between
            // the null check and the call cannot cause a null invocation.
            OnChildModalEventHandler handler = OnChildModalEvent;
            if (handler != null) { handler(this, ShowControlStart); }
        }

        private void DGForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void DGForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed runs after the close has completed, so subscribers see ShowControlClose
            // only once the form is actually gone.
            OnChildModalEventHandler handler = OnChildModalEvent;
            if (handler != null) { handler(this, ShowControlClose); }
        }

        private void DGForm_Activated(object sender, EventArgs e)
        {
            OnNodePositionEventHandler handler = OnNodePositionEvent;
            // Activated fires each time the form regains focus, so subscribers receive the current
            // position repeatedly, and an empty string if it was never set.
            if (handler != null) { handler(this, Conversions.ToString(NodePosition)); }
        }
    }
}
