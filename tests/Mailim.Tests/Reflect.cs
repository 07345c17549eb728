using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MailClient.Tests
{
    /// <summary>Reaches a form's designer fields and protected members, and acts in a modal dialog while it is up.</summary>
    public static class Reflect
    {
        public static T Field<T>(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method.Invoke(target, args);
        }

        /// <summary>On the UI thread: once a form of type T is open, runs act on it (a timer's tick).</summary>
        public static void WhenOpen<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }
    }
}
