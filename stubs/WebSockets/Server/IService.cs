// Stand-in for the WebSockets library: the server side of one accepted connection.
using System;

namespace WebSockets.Server
{
    public interface IService : IDisposable
    {
        /// <summary>Answers the request and serves the connection until it ends.</summary>
        void Respond();
    }

    public interface IServiceFactory
    {
        IService CreateInstance(ConnectionDetails connectionDetails);
    }
}
