/*
 * Defines the exceptions raised when a C++ module fails to load, and a list of callbacks that runs
 * when the domain unloads or the process exits. ModuleLoadException carries a message and an
 * optional inner exception. ModuleLoadExceptionHandlerException adds a second, nested exception,
 * keeps it through serialization and prints it next to the primary one in ToString.
 * ModuleUninitializer exists as a single instance, built by its static constructor, which
 * subscribes one handler to the current AppDomain's DomainUnload and ProcessExit events. Callers
 * register delegates through _ModuleUninitializer.AddHandler, and when either event fires every
 * registered delegate runs under one lock, newest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Threading;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// Message text for a second exception raised after the primary load failure; it ends with
        /// a newline.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>
        /// The exception that caused the load failure becomes InnerException.
        /// </summary>
        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders are {0} the exception type, {1} the message, {2} the primary (inner)
        /// exception text and {3} the nested exception text; each exception is framed by its own
        /// start and end marker lines.
        /// </summary>
        const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        #region Fields

        Exception nestedException;

        #endregion Fields
        #region Constructors

        /// <summary>
        /// Exception holds only one inner exception, so the first failure goes to InnerException
        /// and the later one is kept in NestedException; either may be null.
        /// </summary>
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the entry that GetObjectData writes under the key NestedException; the two
            // keys must stay identical, or GetValue throws for a missing member.
            NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }


        #endregion Constructors
        #region Properties

        public Exception NestedException
        {
            get { return nestedException; }
            set { nestedException = value; }
        }

        #endregion Properties
        #region Methods

        public override string ToString()
        {
            // A null inner or nested exception gives an empty section between its markers instead
            // of text.
            string innerString = InnerException != null ? InnerException.ToString() : String.Empty;
            string nestedString = NestedException != null ? NestedException.ToString() : String.Empty;

            // InvariantCulture keeps the output the same under any current culture; GetType()
            // prints the full type name, e.g.
            // CrtImplementationDetails.ModuleLoadExceptionHandlerException.
            return String.Format(CultureInfo.InvariantCulture, formatString, new object[]
            {
                GetType(),
                Message ?? String.Empty,
                innerString ?? String.Empty,
                nestedString ?? String.Empty
            });
        }

        #endregion Methods
        #region ISerializable Members

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call writes the standard Exception state first; the nested exception is
            // then added under the key the serialization constructor reads.
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(Exception));
        }

        #endregion ISerializable Members
    }

    /// <summary>
    /// Derives from the untyped Stack, so entries are stored as objects; AddHandler pushes only
    /// EventHandler values, and SingletonDomainUnload casts each entry back.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        #region Fields

        /// <summary>
        /// Guards both Push and the run over handlers, so a handler added from another thread while
        /// unload handlers run waits until they finish.
        /// </summary>
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        #endregion Fields
        #region Constructors

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate is shared by both events, so SingletonDomainUnload runs on a domain
            // unload and on process exit alike.
            EventHandler unloadHandler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += unloadHandler;
            AppDomain.CurrentDomain.ProcessExit += unloadHandler;
        }

        #endregion Constructors
        #region Methods

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter sets lockTaken only once the lock is held, so the finally block
            // releases the lock only if it was acquired, even if Enter is interrupted.
            bool lockTaken = false;
            // Marks the following try as a constrained execution region, so its finally block is
            // prepared in advance and can run under low-resource conditions.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler ahead of time, so that calling it later from the
                // constrained region in SingletonDomainUnload needs no fresh preparation.
                RuntimeHelpers.PrepareDelegate(handler);
                // The newest handler sits on top and so runs first.
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// PrePrepareMethod asks for this method to be prepared in advance for use in a constrained
        /// execution region.
        /// </summary>
        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration runs from top to bottom: with A added before B, B runs, then
                // A. Entries are not removed, and an exception from one handler skips the
                // remaining ones and propagates once the finally block has released the lock.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        #endregion Methods
    }
}
