/*
 * Keeps one shared stack of event handlers and runs them when the application domain unloads or
 * the process exits. The static constructor creates the lock and the single instance, and that
 * instance's constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * handlers under the lock, and the unload method walks the stack under the same lock. Because a
 * Stack enumerates from the top, the handler added last runs first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;
using System.Threading;

namespace ModuleSupport
{
  internal class ModuleUninitializer : Stack
  {
    internal static ModuleUninitializer _ModuleUninitializer;

    /// <summary>
    /// Shared by AddHandler and SingletonDomainUnload so a handler cannot be pushed while the stack
    /// is being enumerated.
    /// </summary>
    private static object @lock;

    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
      bool lockTaken = false;
      checked
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        try 
        {
          RuntimeHelpers.PrepareConstrainedRegions();
          Monitor.Enter(@lock, ref lockTaken);
          // Prepares the delegate when it is registered, so it can run later inside the
          // constrained region at unload.
          RuntimeHelpers.PrepareDelegate(handler);
          this.Push(handler);
        }
        finally
        {
          if (lockTaken)
          {
            Monitor.Exit(@lock);
          }
        }
      }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
      // Assigned before the instance is created, so the lock exists before any AddHandler call can
      // use it.
      ModuleUninitializer.@lock = new object();
      ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
    }

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
      EventHandler value = new EventHandler(this.SingletonDomainUnload);
      AppDomain currentDomain = AppDomain.CurrentDomain;
      // Both events use the same handler, so the stack runs whichever event is raised.
      currentDomain.DomainUnload += value;
      currentDomain.ProcessExit += value;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethod, SecurityCritical]
    private void SingletonDomainUnload(object source, EventArgs arguments)
    {
      bool lockTaken = false;
      RuntimeHelpers.PrepareConstrainedRegions();
      try 
      {
        RuntimeHelpers.PrepareConstrainedRegions();
        Monitor.Enter(@lock, ref lockTaken);
        checked
        {
          IEnumerator enumerator = this.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              EventHandler eventHandler = (EventHandler)enumerator.Current;
              // If a handler throws, the handlers below it are skipped, but the outer finally
              // still releases the lock.
              eventHandler.Invoke(source, arguments);
            }
          }
          finally
          {
            IDisposable disposable  = enumerator as IDisposable;
            if (disposable != null)
            {
              disposable.Dispose();
            }
          }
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
  }
}
