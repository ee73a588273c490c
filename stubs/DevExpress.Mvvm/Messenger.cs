// Stand-in for DevExpress.Mvvm.Messenger (DevExpress MVVM library): written from the client's calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace DevExpress.Mvvm
{
    public enum ActionReferenceType
    {
        WeakReference,
        StrongReference
    }

    /// <summary>
    /// Delivers a message to every recipient registered for the message type and the same token
    /// (no token matches only registrations without a token).
    /// </summary>
    public class Messenger
    {
        static Messenger defaultMessenger;

        public static Messenger Default
        {
            get { return defaultMessenger ?? (defaultMessenger = new Messenger()); }
            set { defaultMessenger = value; }
        }

        readonly bool isMultiThreadSafe;
        readonly ActionReferenceType actionReferenceType;
        readonly List<Registration> registrations = new List<Registration>();

        public Messenger() : this(false, ActionReferenceType.WeakReference) { }

        public Messenger(bool isMultiThreadSafe, ActionReferenceType actionReferenceType = ActionReferenceType.WeakReference)
        {
            this.isMultiThreadSafe = isMultiThreadSafe;
            this.actionReferenceType = actionReferenceType;
        }

        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, null, action);
        }

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            var registration = new Registration(recipient, token, typeof(TMessage), action, actionReferenceType == ActionReferenceType.WeakReference);
            Lock(() => registrations.Add(registration));
        }

        public void Send<TMessage>(TMessage message)
        {
            Send(message, null);
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            var targets = new List<Registration>();
            Lock(() =>
            {
                registrations.RemoveAll(r => !r.IsAlive);
                foreach (var r in registrations)
                {
                    if (r.MessageType == typeof(TMessage) && Equals(r.Token, token))
                        targets.Add(r);
                }
            });
            foreach (var r in targets)
                r.Invoke(message);
        }

        public void Unregister<TMessage>(object recipient)
        {
            Lock(() => registrations.RemoveAll(r => r.MessageType == typeof(TMessage) && r.IsRecipient(recipient)));
        }

        public void Unregister<TMessage>(object recipient, object token)
        {
            Lock(() => registrations.RemoveAll(r => r.MessageType == typeof(TMessage) && Equals(r.Token, token) && r.IsRecipient(recipient)));
        }

        void Lock(Action action)
        {
            if (!isMultiThreadSafe)
            {
                action();
                return;
            }
            lock (registrations)
                action();
        }

        /// <summary>
        /// With weak references the recipient, and an action on it, do not keep it alive;
        /// an action on another object (a closure) is kept as it is.
        /// </summary>
        sealed class Registration
        {
            readonly WeakReference recipient;
            readonly object strongRecipient;
            readonly Delegate action;
            readonly MethodInfo method;

            public object Token { get; }
            public Type MessageType { get; }

            public Registration(object recipient, object token, Type messageType, Delegate action, bool weak)
            {
                Token = token;
                MessageType = messageType;
                if (!weak)
                {
                    strongRecipient = recipient;
                    this.action = action;
                    return;
                }
                this.recipient = new WeakReference(recipient);
                if (action.Target != null && ReferenceEquals(action.Target, recipient))
                    method = action.Method;
                else
                    this.action = action;
            }

            object Recipient
            {
                get { return recipient == null ? strongRecipient : recipient.Target; }
            }

            public bool IsAlive
            {
                get { return recipient == null || recipient.IsAlive; }
            }

            public bool IsRecipient(object target)
            {
                return ReferenceEquals(Recipient, target);
            }

            public void Invoke<TMessage>(TMessage message)
            {
                if (method == null)
                {
                    ((Action<TMessage>)action)(message);
                    return;
                }
                object target = Recipient;
                if (target != null)
                    ((Action<TMessage>)Delegate.CreateDelegate(typeof(Action<TMessage>), target, method))(message);
            }
        }
    }
}
