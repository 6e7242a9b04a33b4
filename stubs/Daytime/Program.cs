// Stand-in for the public NIST daytime servers (time.nist.gov and others, port 13).
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Daytime
{
	/// <summary>
	/// Answers each connection on port 13 with one NIST daytime line for the current UTC time, then
	/// closes it. An optional first argument shifts the date by whole days.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			int days = args.Length > 0 ? int.Parse(args[0]) : 0;
			var listener = new TcpListener(IPAddress.Any, 13);
			listener.Start();
			Console.WriteLine("Daytime server on port 13, shift " + days + " day(s)");

			while (true)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				{
					byte[] reply = Encoding.ASCII.GetBytes(Line(DateTime.UtcNow.AddDays(days)));
					client.GetStream().Write(reply, 0, reply.Length);
				}
			}
		}

		/// <summary>
		/// "\nJJJJJ YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) * \n", JJJJJ being the Modified Julian
		/// Day; "UTC(NIST)" starts at index 38.
		/// </summary>
		static string Line(DateTime utc)
		{
			int mjd = (utc.Date - new DateTime(1858, 11, 17)).Days;
			return "\n" + mjd.ToString("00000") + " " + utc.ToString("yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " 00 0 0   0.0 UTC(NIST) * \n";
		}
	}
}
