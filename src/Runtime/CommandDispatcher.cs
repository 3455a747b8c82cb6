/*
 * Looks up the public static method of CommandHandle whose name is the ClientMethod name of the
 * opcode, caches that lookup per opcode, and invokes the method. A handler with one parameter gets
 * a new instance of that parameter's type, filled by ReadFrom from the whole body. Any exception
 * is logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using GameModel;
using Proto.GameModel;

/// <summary>
/// Hands a received frame to the CommandHandle method named as its ClientMethod code. The
/// method's one parameter, if any, is read from the body.
/// </summary>
public static class CommandDispatcher
{
    static readonly Dictionary<int, MethodInfo> handlers = new Dictionary<int, MethodInfo>();

    public static void Dispatch(int opcode, byte[] body)
    {
        ClientMethod code = (ClientMethod)opcode;
        MethodInfo handler;
        if (!handlers.TryGetValue(opcode, out handler))
        {
            // A miss is cached as null too, so an opcode without a handler is looked up once and
            // then logged on each dispatch.
            handler = typeof(CommandHandle).GetMethod(code.ToString(), BindingFlags.Public | BindingFlags.Static);
            handlers[opcode] = handler;
        }
        if (handler == null)
        {
            Debug.Log("no handler for " + code);
            return;
        }
        try
        {
            object[] args = null;
            ParameterInfo[] ps = handler.GetParameters();
            if (ps.Length == 1)
            {
                ProtoObject po = (ProtoObject)Activator.CreateInstance(ps[0].ParameterType);
                po.ReadFrom(body, 0, body.Length);
                args = new object[] { po };
            }
            handler.Invoke(null, args);
        }
        catch (Exception ex)
        {
            if (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            Debug.LogError(code + ": " + ex);
        }
    }
}
