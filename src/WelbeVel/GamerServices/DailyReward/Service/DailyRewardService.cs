using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WelbeVel.Utility;

namespace WelbeVel.GamerServices.DailyReward.Service
{
	/// <summary>
	/// Reads and writes streak data through ILoadSave and fetches the time from a list of public
	/// time servers.
	/// </summary>
	[Serializable]
	public class DailyRewardService : IDailyRewardService 
	{
		private ILoadSave loadSave;

		private static string REWARDED_DAY_PREFIX = "REWARDED_DAY_PREFIX";
		private static string LAST_REWARDED_TIME_PREFIX = "LAST_REWARDED_TIME_PREFIX";
		/// <summary>
		/// Milliseconds a time server gets to connect, and then to answer.
		/// </summary>
		private const int TIMEOUT = 1000;

		private static string[] servers = new String[] {"time.nist.gov",
			"time-b.nist.gov", "time-a.nist.gov",
			"nist1-ny.ustiming.org", "nist1-chi.ustiming.org",
			"ntp-nist.ldsbc.edu", "nist1-la.ustiming.org"};

		public ILoadSave LoadSave
		{
			get 
			{
				return loadSave;
			}
			set
			{
				loadSave = value;
			}
		}

		public int LoadCurrentDay()
		{
			return loadSave.GetInt(REWARDED_DAY_PREFIX, 0);
		}

		/// <summary>
		/// The time is stored as DateTime.ToString() text and read back with DateTime.Parse, both
		/// in the invariant culture's format, so a change of the device's locale reads it the same.
		/// </summary>
		public DateTime LoadLastRewardedDay()
		{
			return DateTime.Parse(loadSave.GetString(LAST_REWARDED_TIME_PREFIX, DateTime.MinValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		public void SaveCurrentDay(int day)
		{
			loadSave.SetInt(REWARDED_DAY_PREFIX, day);
		}

		public void SaveLastRewardedDay(DateTime time)
		{
			loadSave.SetString(LAST_REWARDED_TIME_PREFIX, time.ToString(CultureInfo.InvariantCulture));
		}

		public DateTime GetUnSecureTime()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Servers are tried in order and the first well-formed reply wins. Any exception, or no
		/// connection or reply within TIMEOUT, moves on to the next server. If none answers,
		/// DateTime.MinValue is returned.
		/// </summary>
		public DateTime GetSecureTime()
		{
			DateTime newTime = DateTime.MinValue;
			string buffer = "";
			// DAYTIME_SERVER, when set, names the one host asked instead of the list.
			string host = Environment.GetEnvironmentVariable("DAYTIME_SERVER");
			for (int iii = 0; iii < servers.Length; iii++)
			{
				var client = new TcpClient();
				try
				{
					if (!client.ConnectAsync(string.IsNullOrEmpty(host) ? servers[iii] : host, 13).Wait(TIMEOUT))
						continue;
					client.ReceiveTimeout = TIMEOUT;
					var reader = new System.IO.StreamReader(client.GetStream());
					buffer = reader.ReadToEnd();
					reader.Close();
					// The length check keeps Substring(38, 9) in range.
					if (buffer.Length > 47 && buffer.Substring(38, 9).Equals("UTC(NIST)"))
					{
						int jd = int.Parse(buffer.Substring(1, 5));
						int yr = int.Parse(buffer.Substring(7, 2));
						int mo = int.Parse(buffer.Substring(10, 2));
						int dy = int.Parse(buffer.Substring(13, 2));
						int hr = int.Parse(buffer.Substring(16, 2));
						int mm = int.Parse(buffer.Substring(19, 2));
						int sc = int.Parse(buffer.Substring(22, 2));
						// Turns the two-digit year into a four-digit year based on the first field
						// of the reply.
						if (jd > 51544) yr += 2000; else yr += 1999;

						newTime = new DateTime(yr, mo, dy, hr, mm, sc);

						break;
					}
					else
						continue;
				}
				catch { continue; }
				finally { client.Close(); }
			}

			return newTime;
		}

		/// <summary>
		/// Only the first 80 characters of the page are searched for the marker text.
		/// </summary>
		public bool CheckInternetConnectivity()
		{
			string html = GetHtmlFromUrl("http://google.com");
			
			if (html == string.Empty)
			{
				return false;
			}
			
			if (!html.Contains("schema.org/WebPage"))
			{
				return false;
			}
			
			return true;			
		}

		/// <summary>
		/// Gets the html from URL.
		/// </summary>
		/// <returns>The html from URL.</returns>
		/// <param name="resource">Resource.</param>
		private string GetHtmlFromUrl(string resource)
		{
			string html = string.Empty;
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
			req.Timeout = 4500;
			req.ReadWriteTimeout = 4500;
			try
			{
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				{
					bool isSuccess = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;
					if (isSuccess)
					{
						using (StreamReader reader = new StreamReader(response.GetResponseStream()))
						{
							// At most one read of 80 characters. If fewer arrive, the unused slots
							// stay '\0' and are still appended.
							char[] cs = new char[80];
							reader.Read(cs, 0, cs.Length);
							foreach (char ch in cs)
							{
								html += ch;
							}
						}
					}
				}
			}
			catch
			{
				return string.Empty;
			}
			
			return html;
		}
	}
}
