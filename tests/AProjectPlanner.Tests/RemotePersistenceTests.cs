using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using AProjectPlanner;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Example;
using Xunit;

namespace AProjectPlanner.Tests
{
	// The planner's persistence in PostgreSQL served over .NET remoting on 127.0.0.1 by the
	// example's server code, and client spaces on it, each test in a database of its own.
	public class RemotePersistenceTests : DatabaseTest
	{
		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static Project OnlyProject(EcoSpace space)
		{
			IObjectList projects = ((IExtentService)space.GetEcoService(typeof(IExtentService))).AllInstances((Elrevia.Eco.UmlRt.IClass)space.TypeSystem.GetClassifierByType(typeof(Project)));
			return (Project)((IElement)Assert.Single(projects)).AsObject;
		}

		// The example's server in an application domain of its own, so that the clients' calls
		// cross the channel as they do between processes.
		public sealed class Server : MarshalByRefObject
		{
			private IChannel channel;

			public void Serve(string connectionString, int port)
			{
				channel = RemoteMode.Serve(connectionString, port);
			}

			public void Stop()
			{
				ChannelServices.UnregisterChannel(channel);
			}
		}

		// One client adds a project through the example's client mode, two more load it; a rename
		// saved by one reaches the other through RetrieveChanges, and not the one that saved it.
		[Fact]
		public void RenameSavedByOneClientReachesAnotherThroughRetrieveChanges()
		{
			int port = FreePort();
			AppDomain domain = AppDomain.CreateDomain("server", null, AppDomain.CurrentDomain.SetupInformation);
			Server server = (Server)domain.CreateInstanceAndUnwrap(typeof(Server).Assembly.FullName, typeof(Server).FullName);
			try
			{
				server.Serve(connectionString, port);
				StringWriter output = new StringWriter();
				TextWriter console = Console.Out;
				Console.SetOut(output);
				try
				{
					Assert.Equal(0, RemoteMode.RunClient(port, "Apollo"));
				}
				finally
				{
					Console.SetOut(console);
				}
				Assert.Equal("Project Apollo\n", output.ToString().Replace("\r", ""));

				PlannerClientEcoSpace first = new PlannerClientEcoSpace(RemoteMode.Url(port));
				PlannerClientEcoSpace second = new PlannerClientEcoSpace(RemoteMode.Url(port));
				first.Active = true;
				second.Active = true;
				Project project = OnlyProject(first);
				Project other = OnlyProject(second);
				Assert.Equal("Apollo", other.Name);

				project.Name = "Gemini";
				first.PersistenceService.UpdateDatabaseWithList(first.DirtyListService.AllDirtyObjects());
				first.PersistenceService.RetrieveChanges();
				Assert.Empty(first.PersistenceService.GetChanges());

				second.PersistenceService.RetrieveChanges();
				IChange change = Assert.Single(second.PersistenceService.GetChanges());
				change.Action = ChangeActionKind.Reread;
				second.PersistenceService.ApplyAllChanges();
				Assert.Equal("Gemini", other.Name);
				first.Active = false;
				second.Active = false;
			}
			finally
			{
				server.Stop();
				AppDomain.Unload(domain);
			}
		}
	}
}
