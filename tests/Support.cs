using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;

namespace Tests
{
    /// <summary>What the parts' tests share: private members by reflection, mouse input to a view, dialogs answered by a timer.</summary>
    public static class Support
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        public static void SetField(object owner, string name, object value) => owner.GetType().GetField(name, Any).SetValue(owner, value);

        /// <summary>Calls the owner's method of that name and number of parameters, throwing what it throws.</summary>
        public static object Call(object owner, string method, params object[] args)
        {
            MethodInfo m = owner.GetType().GetMethods(Any).Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { return m.Invoke(owner, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Runs the form's event handler as its control raises it.</summary>
        public static object Raise(Form form, string handler) => Call(form, handler, form, EventArgs.Empty);

        /// <summary>The form shown, so its Load handler has run as at start-up.</summary>
        public static T Shown<T>(T form) where T : Form
        {
            form.Show();
            return form;
        }

        /// <summary>Hands the view a mouse event at the diagram point, as Windows Forms does.</summary>
        public static void Mouse(DiagramView view, string method, PointF doc, MouseButtons button = MouseButtons.Left, int clicks = 1)
        {
            Point p = view.DocToClient(doc);
            Call(view, method, new MouseEventArgs(button, clicks, p.X, p.Y, 0));
        }

        /// <summary>Presses the left button at the first point, moves through the others and lets go at the last.</summary>
        public static void Drag(DiagramView view, params PointF[] path)
        {
            Mouse(view, "OnMouseDown", path[0]);
            foreach (PointF p in path.Skip(1))
                Mouse(view, "OnMouseMove", p);
            Mouse(view, "OnMouseUp", path[path.Length - 1]);
        }

        /// <summary>A press and release at one point.</summary>
        public static void Click(DiagramView view, PointF doc) => Drag(view, doc);

        /// <summary>Drops a copy of the palette's node at the client point, as a drag from a node palette does.</summary>
        public static void DropNode(DiagramView view, DiagramNode node, Point client)
        {
            Point screen = view.PointToScreen(client);
            var data = new DataObject(typeof(DiagramNode).FullName, node);
            Call(view, "OnDragDrop", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>Runs the action; each dialog it opens is handed to the answer (closed if none) and returned.</summary>
        public static List<Form> Dialogs(System.Action action, Action<Form> answer = null)
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            var seen = new List<Form>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Except(before).Except(seen).Where(f => f.Visible).ToArray())
                    {
                        seen.Add(open);
                        (answer ?? (f => f.Close()))(open);
                    }
                };
                timer.Start();
                action();
            }
            return seen;
        }

        /// <summary>A new name in the temporary folder.</summary>
        public static string TempPath(string prefix) => Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N"));

        /// <summary>A message box's text; null for other forms.</summary>
        public static string MessageOf(Form dialog) => dialog.GetType().GetField("msgbox_text", Any)?.GetValue(dialog) as string;
    }
}
