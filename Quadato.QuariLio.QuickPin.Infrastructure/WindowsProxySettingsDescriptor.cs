using System;

namespace Quadato.QuariLio.QuickPin.Infrastructure
{
	///<summary>
	///Holds server and port of proxy server.
	///</summary>
	public class WindowsProxySettingsDescriptor
	{

		private readonly string _server;
		private readonly int _port;

		///<summary>
		///Gets port
		///</summary>
		public int Port
		{
			get { return _port; }
		}

		///<summary>
		///Gets server
		///</summary>
		public string Server
		{
			get { return _server; }
		}

		///<summary>
		///Constructor, initialization.
		///</summary>
		///<param name="server"> - proxy server ip address.</param>
		///<param name="port"> - proxy server port.</param>
		public WindowsProxySettingsDescriptor(string server, int port)
		{
            // Only the server is validated; the port is stored as given with no range check.
            if (String.IsNullOrEmpty(server))
            {
                throw new ArgumentException("null or empty", "server");
            }
			_server = server;
			_port = port;
		}
	}
}
