/*
 * Runs test actions one at a time on a single background STA thread that is started on first use
 * and loops over a shared queue, pumping messages between items. A 50 ms WinForms timer on that
 * thread offers each visible modal form to the first pending answer callback, and records and
 * cancels message boxes nobody expects. Run blocks the caller until its action ends, then rethrows
 * any exception, and pending answers are dropped after every action. The remaining helpers read,
 * write and invoke members, including non-public ones, through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    // Runs the tests' WinForms work on one UI thread and answers the dialogs the programs open.
    static class Ui
    {
        /// <summary>
        /// Includes non-public and static members so the helpers can reach a form's private fields
        /// and handlers.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static Thread thread;
        static readonly Queue<Action> work = new Queue<Action>();
        static readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();
        static readonly List<string> messages = new List<string>();

        // the texts of the message boxes shown since the last call
        public static List<string> Messages()
        {
            // Copies the list before clearing it, so the caller keeps its snapshot and the next
            // call starts empty.
            List<string> m = new List<string>(messages);
            messages.Clear();
            return m;
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                lock (work)
                {
                    if (thread == null)
                    {
                        // Created only once, under the lock. Background, so it never keeps the
                        // test process alive. STA, which WinForms dialogs expect.
                        thread = new Thread(Loop) { IsBackground = true };
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                    }
                    work.Enqueue(() =>
                    {
                        // Cleared at the start so that Messages reports only this action's boxes.
                        // Answers are cleared in finally so unused ones cannot catch a later
                        // action's dialogs.
                        messages.Clear();
                        try { action(); }
                        catch (Exception e) { error = e; }
                        finally { answers.Clear(); done.Set(); }
                    });
                }
                // Waits at most 120000 ms, that is two minutes. On timeout the action may still be
                // running on the UI thread.
                if (!done.WaitOne(120000))
                    throw new TimeoutException("UI work did not finish");
            }
            // The message is reused and the original exception is kept as the inner exception.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        static void Loop()
        {
            // The timer belongs to this thread, so its Tick also fires inside the nested message
            // loop of a modal dialog the action opened. That is how a blocking ShowDialog gets
            // answered.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer() { Interval = 50 };
            t.Tick += (s, e) => Answer();
            t.Start();
            while (true)
            {
                Action a = null;
                lock (work)
                {
                    if (work.Count > 0)
                        a = work.Dequeue();
                }
                if (a != null)
                    a();
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // the next modal dialog is given to answer; it returns true when it has dealt with it
        public static void OnDialog(Func<Form, bool> answer)
        {
            answers.Add(answer);
        }

        // message boxes are answered with the given result and their text kept
        public static void OnMessage(DialogResult result)
        {
            OnDialog(f =>
            {
                if (!f.GetType().FullName.Contains("MessageBoxForm"))
                    return false;
                messages.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
                f.DialogResult = result;
                return true;
            });
        }

        static void Answer()
        {
            // Copied first because answering can close forms, which would change OpenForms while
            // it is being enumerated.
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
                forms.Add(f);
            foreach (Form f in forms)
            {
                if (!f.Modal || !f.Visible)
                    continue;
                // Only the first answer is tried. If it returns false, a message box is still
                // captured and cancelled below, while any other form stays open and is offered
                // again on the next tick.
                if (answers.Count > 0 && answers[0](f))
                    answers.RemoveAt(0);
                else if (f.GetType().FullName.Contains("MessageBoxForm"))
                {
                    // a message box that no test expects is kept and closed
                    messages.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
                    f.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public static void Pump(int ms)
        {
            // Pumps messages on the calling thread until the time runs out, giving timers and
            // posted events a chance to run.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Get<T>(object o, string name)
        {
            // Walks up the base types because a lookup on the runtime type does not return private
            // members declared in a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null)
                    return (T)f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, All);
                if (p != null)
                    return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        public static void Set(object o, string name, object value)
        {
            // Unlike Get, this searches only the runtime type.
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(All))
                {
                    // The first method found with a matching name and parameter count is used.
                    // Argument types are not compared.
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                    {
                        // Unwraps the reflection wrapper so callers see the invoked method's own
                        // exception.
                        try { return m.Invoke(m.IsStatic ? null : o, args); }
                        catch (TargetInvocationException e) { throw e.InnerException; }
                    }
                }
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        // a click on the button or menu item that the form keeps in the field of this name
        public static void Click(object o, string name)
        {
            // Controls that are neither buttons nor menu items fall back to calling their OnClick
            // method through reflection.
            object c = Get<object>(o, name);
            if (c is Button)
                ((Button)c).PerformClick();
            else if (c is ToolStripItem)
                ((ToolStripItem)c).PerformClick();
            else
                Call(c, "OnClick", EventArgs.Empty);
        }
    }
}
