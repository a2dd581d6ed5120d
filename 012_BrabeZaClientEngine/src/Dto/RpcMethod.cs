/*
 * Names an RPC method. Its argument and reply types exist only as generic parameters, and a null
 * name throws ArgumentNullException.
 */
using System;

namespace BrabeZa.Client.Engine.Dto
{
    public class RpcMethod<TArgs, TReply> where TArgs : Args
    {
        public string Name { get; }
        public RpcMethod(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }
    }
}
