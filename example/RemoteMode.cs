using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using Elrevia.Eco.Persistence;

namespace Example
{
	/// <summary>
	/// The server and client modes: the server publishes the planner's persistence in the
	/// database, with sync active, over .NET remoting on a TCP channel on 127.0.0.1; each client's
	/// space works on it through a PersistenceMapperClient, adding and listing as the sql mode does.
	/// </summary>
	public static class RemoteMode
	{
		/// <summary>
		/// The name the provider is published under, the last part of its url.
		/// </summary>
		public const string ProviderName = "PlannerMapperProvider";

		public static string Url(int port)
		{
			return "tcp://127.0.0.1:" + port + "/" + ProviderName;
		}

		/// <summary>
		/// Registers a TCP channel on 127.0.0.1 and the port, and publishes on it the provider of
		/// PlannerMapperProvider with the database's mapper, sync active; the schema is created
		/// when the database has none. The caller unregisters the channel to stop serving.
		/// </summary>
		public static IChannel Serve(string connectionString, int port)
		{
			PersistenceMapperDb mapper = PlannerSqlEcoSpace.MakePersistenceMapper(connectionString);
			if (!mapper.DatabaseHasTable("ECO_TABLES"))
				mapper.CreateDataBaseSchema(PlannerSqlEcoSpace.GetTypeSystemService());
			mapper.SyncActive = true;
			PersistenceMapperProvider provider = PersistenceMapperProvider.GetInstance(typeof(PlannerMapperProvider));
			provider.PersistenceMapper = mapper;
			Hashtable properties = new Hashtable();
			properties["port"] = port;
			properties["bindTo"] = "127.0.0.1";
			properties["machineName"] = "127.0.0.1";
			TcpChannel channel = new TcpChannel(properties, null, null);
			ChannelServices.RegisterChannel(channel, false);
			RemotingServices.Marshal(provider, ProviderName);
			return channel;
		}

		/// <summary>
		/// The server mode: serves until the process is stopped.
		/// </summary>
		public static int RunServer(string connectionString, int port)
		{
			Serve(connectionString, port);
			Console.WriteLine("Serving " + Url(port));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		/// <summary>
		/// The client mode: a space on the server at the port adds a project when given a name and
		/// lists what the database holds.
		/// </summary>
		public static int RunClient(int port, string newProjectName)
		{
			return SqlMode.Run(new PlannerClientEcoSpace(Url(port)), newProjectName);
		}
	}
}
