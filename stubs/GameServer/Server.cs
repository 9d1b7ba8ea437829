// Stands in for the game's server: plain HTTP on 127.0.0.1 answering the pages under /mmaspx/ that
// the scripts call (mm.aspx by form field "Type", the data files, the record pages).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// The posted form fields, in the order they came.
	/// </summary>
	public class Form : List<KeyValuePair<string, string>>
	{
		/// <summary>
		/// The field's value, or an empty string when it was not sent.
		/// </summary>
		public string this[string szName]
		{
			get
			{
				foreach (KeyValuePair<string, string> pair in this)
				{
					if (pair.Key == szName) return pair.Value;
				}
				return string.Empty;
			}
		}

		public static Form Parse(string szBody)
		{
			Form form = new Form();
			foreach (string szPart in szBody.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int nEq = szPart.IndexOf('=');
				string szName = nEq < 0 ? szPart : szPart.Substring(0, nEq);
				string szValue = nEq < 0 ? string.Empty : szPart.Substring(nEq + 1);
				form.Add(new KeyValuePair<string, string>(Unescape(szName), Unescape(szValue)));
			}
			return form;
		}

		static string Unescape(string sz)
		{
			return Uri.UnescapeDataString(sz.Replace('+', ' '));
		}
	}

	public partial class Server
	{
		const string szRefused = "authenication failed";

		/// <summary>
		/// The fields each request's MAC covers, in the order the client joins them as
		/// "name=value&amp;name=value". Requests not listed carry no MAC.
		/// </summary>
		static readonly Dictionary<string, string[]> dicMacFields = new Dictionary<string, string[]>
		{
			{ "CHAR_INITIAL_SET", new[] { "Type", "UtcNow" } },
			{ "CHAR_PAYMENTINFO", new[] { "Type", "udid", "developerPayload", "OrderID", "Token", "PackageName", "ProuctID", "PurchaseTime", "UtcNow" } },
			{ "CHAR_MYCOUPONLIST", new[] { "Type", "udid", "UtcNow" } },
			{ "CHAR_HASH", new[] { "Type", "udid", "UtcNow" } },
			{ "CHAR_HASH_CHECK", new[] { "Type", "udid", "szCheckKey", "UtcNow" } },
			{ "CHAR_USERINFO", new[] { "udid", "Type", "UtcNow" } },
			{ "CHAR_USERINFO_PVP", new[] { "udid", "Type", "UtcNow" } },
			{ "CHAR_SWORD_MAKING", new[] { "Type", "udid", "UserLevel", "addRate", "SourceSword", "UtcNow" } },
			{ "CHAR_INVENTORY_WEAPON", new[] { "udid", "Type", "UtcNow" } },
			{ "CHAR_INVENTORY_WEAPON_DOWN", new[] { "ID", "udid", "SwordDuration", "Type", "UtcNow" } },
			{ "CHAR_INVENTORY_WEAPON_SET", new[] { "ID", "udid", "ArmedWeapon", "SwordDuration", "Type", "UtcNow" } },
			{ "CHAR_USERINFO_SET", new[] { "udid", "gold", "level", "exp", "swordid", "hash", "Type", "UtcNow" } },
			{ "CHAR_SETCOUPON", new[] { "udid", "Type", "coupontype", "gold", "couponid", "UtcNow" } },
			{ "CHAR_PURCHASEDCHAR", new[] { "udid", "Type", "UtcNow" } },
			{ "CHAR_PVPHISTORY", new[] { "Type", "udid", "pvpHistory", "UtcNow" } },
			{ "CHAR_REVENGE_LIST", new[] { "Type", "udid", "UtcNow" } },
			{ "CHAR_PVPHISTORY_REVENGE", new[] { "ID", "udid", "Type", "UtcNow" } },
			{ "CHAR_SETPROTECTION", new[] { "udid", "ProtectHours", "Type", "UtcNow" } },
			{ "CHAR_GETRECHARGINGTIME", new[] { "udid", "Type", "UtcNow" } },
			{ "CHAR_SETRECHARGINGTIME", new[] { "udid", "Type", "UtcNow" } },
			{ "getuserrecordbyudid.aspx", new[] { "UDID", "UtcNow" } },
			{ "setrecords.aspx", new[] { "szUDID", "fRecord", "nSports", "CType", "UtcNow" } },
		};

		HttpListener listener;
		Thread thread;
		readonly State state;

		public string BaseUrl { get; private set; }

		Server(State state)
		{
			this.state = state;
		}

		/// <summary>
		/// Serves on 127.0.0.1 at that port (0 picks a free one) until Stop, with fresh accounts and a
		/// fresh session key pair.
		/// </summary>
		public static Server Start(int port)
		{
			Server server = new Server(new State(Path.Combine(AppContext.BaseDirectory, "data")));
			for (int nTry = 0; ; nTry++)
			{
				int nPort = port != 0 ? port : FreePort();
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					if (port != 0 || nTry >= 5) throw;
					continue;
				}
				server.listener = listener;
				server.BaseUrl = "http://127.0.0.1:" + nPort + "/mmaspx/";
				break;
			}
			server.thread = new Thread(server.Loop);
			server.thread.IsBackground = true;
			server.thread.Start();
			return server;
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		public static void Main(string[] args)
		{
			Server server = Start(args.Length > 0 ? int.Parse(args[0]) : 0);
			Console.WriteLine("Game server stand-in at " + server.BaseUrl);
			Thread.Sleep(Timeout.Infinite);
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return nPort;
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Serve(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("game server: " + e);
					Reply(context, 500, "error");
				}
			}
		}

		void Serve(HttpListenerContext context)
		{
			string szPage = context.Request.Url.AbsolutePath;
			if (!szPage.StartsWith("/mmaspx/", StringComparison.OrdinalIgnoreCase))
			{
				Reply(context, 404, "not found");
				return;
			}
			szPage = szPage.Substring("/mmaspx/".Length).ToLowerInvariant();

			Form form = new Form();
			if (context.Request.HasEntityBody)
			{
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					form = Form.Parse(reader.ReadToEnd());
				}
			}

			string szReply;
			lock (state)
			{
				szReply = Answer(szPage, form);
			}
			if (szReply == null) Reply(context, 404, "not found");
			else Reply(context, 200, szReply);
		}

		static void Reply(HttpListenerContext context, int nStatus, string szText)
		{
			try
			{
				byte[] btBody = Encoding.UTF8.GetBytes(szText);
				context.Response.StatusCode = nStatus;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = btBody.Length;
				context.Response.OutputStream.Write(btBody, 0, btBody.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The answer to one request, or null for a page that does not exist.
		/// </summary>
		string Answer(string szPage, Form form)
		{
			switch (szPage)
			{
				case "allsword.xml": return State.Xml(state.listSword);
				case "allingredient.xml": return State.Xml(state.listIngredient);
				case "exptable.xml": return State.Xml(state.listExp);
				case "msnpaiditems.aspx": return state.szPaidItems;
				case "getuserrecordbyudid.aspx":
					if (!MacMatches(szPage, form)) return szRefused;
					return GetUserRecord(form);
				case "setrecords.aspx":
					if (!MacMatches(szPage, form)) return szRefused;
					return SetRecord(form);
				case "mm.aspx":
					MSNWEB.TYPE eType;
					if (!Enum.TryParse(form["Type"], out eType) || !Enum.IsDefined(eType)) return "error";
					if (!MacMatches(eType.ToString(), form)) return szRefused;
					return Answer(eType, form);
			}
			return null;
		}

		/// <summary>
		/// Recomputes the MAC from the same fields the client joined and compares it with the one sent
		/// (encrypted with the session keys, except on CHAR_INITIAL_SET which comes before them).
		/// </summary>
		bool MacMatches(string szRequest, Form form)
		{
			string[] szFields;
			if (!dicMacFields.TryGetValue(szRequest, out szFields)) return true;

			StringBuilder sb = new StringBuilder();
			foreach (string szField in szFields)
			{
				if (sb.Length > 0) sb.Append('&');
				sb.Append(szField).Append('=').Append(form[szField]);
			}
			string szSent = szRequest == "CHAR_INITIAL_SET" ? form["MAC"] : state.Dec(form["MAC"]);
			return szSent == MD5Cryptography.GenerateMAC(sb.ToString());
		}
	}
}
