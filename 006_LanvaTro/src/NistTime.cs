using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;

namespace LanvaTro
{
    /// <summary>
    /// Class representing a Simple Network Time Protocol client.
    /// </summary>
    public class NistTime
    {

        /// <summary>
        /// Host name of the last host queried for time.
        /// </summary>
        public String LastHost = "";

        /// <summary>
        /// The time received from the last host that was queried. (Local PC time at moment reply is received.)
        /// </summary>
        public DateTime LastSysTime;

        /// <summary>
        /// Sends request to default NIST daytime servers. 
        /// </summary>
        /// <returns>Time received from server in GMT/UTC timezone.</returns>
        /// <remarks>Uses RFC-867 Daytime service.</remarks>
        public DateTime GetNistTime()
        {
            // Only the first resolved address is tried, on the daytime port 13; the socket is
            // IPv4, so an IPv6 first address fails to connect.
            IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(Dns.GetHostEntry("time.nist.gov").AddressList[0].ToString()), 13);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // The 10-second timeout applies to each Receive call, not to the whole read.
            socket.ReceiveTimeout = 10000;
            socket.Connect(endPoint);

            byte[] rcvBytes = new byte[1024];
            int bytes;
            StringBuilder response = new StringBuilder();
            // The daytime server closes the connection after one reply, so the loop ends when
            // Receive returns 0.
            while ((bytes = socket.Receive(rcvBytes, 0, 1024, SocketFlags.None)) > 0)
                response.Append(Encoding.UTF8.GetString(rcvBytes, 0, bytes));

            DateTime time = ParseDateTimeFromString(response.ToString());

            // The socket is closed only after a successful parse; an exception above leaves it
            // open.
            socket.Close();
            return time;
        }

        /// <summary>
        /// Parses the response from the NIST daytime RFC-867 service.
        /// </summary>
        /// <param name="daytimeString">String in the format yy-mm-dd hh:mm:ss TZ(z) ndl uc msadv(ms)</param>
        /// <returns></returns>
        private static DateTime ParseDateTimeFromString(string daytimeString)
        {
            daytimeString = daytimeString.Replace("\n", string.Empty).Replace("\0", string.Empty); //get rid of padding characters
            // Empty entries are dropped, so runs of spaces do not shift field positions.
            string[] fields = daytimeString.Split(SeparatorArray, StringSplitOptions.RemoveEmptyEntries);
            #region a sample from NIST string returned for winch showed
            /*********
             Fields: time.nist.gov
             0: 50195
             1: 11-02-25
             2: 07:12:16
             3: 00
             4: 0
             5: 0
             6: 599.9
             7: UTC(NIST)
             8: *
             **********/
            #endregion
            if (fields[7] != "UTC(NIST)" || fields[8] != "*")
            {
                throw new Exception(string.Format("Invalid RFC-867 daytime protocol string: '{0}'", daytimeString));
            }
            // Field 0 counts days since 1858-11-17, so 50195 becomes 1996-02-25.
            int field0 = int.Parse(fields[0]);

            //Handle date/time
            DateTime time = new DateTime(1858, 11, 17); //Starting point.
            time = time.AddDays(field0);
            string[] timeParts = fields[2].Split(':'); //hh:mm:ss
            int hour = int.Parse(timeParts[0]);
            int minute = int.Parse(timeParts[1]);
            int second = int.Parse(timeParts[2]);
            // en-US is forced so "599.9" parses with a dot decimal separator whatever the machine
            // culture.
            double msadv = double.Parse(fields[6], new System.Globalization.CultureInfo("en-US"));

            time = time.AddHours(hour);
            time = time.AddMinutes(minute);
            time = time.AddSeconds(second);
            // The server sends its time early by msadv milliseconds, so that amount is subtracted.
            time = time.AddMilliseconds(-msadv);  //msadv: Specifies the number of milliseconds that the NIST server clock is advanced to account for network and operating system latencies.
            return time;
        }

        //get time from multi source
        private static char[] SeparatorArray = new char[] { ' ' };

        private static string[] Servers = { "129.6.15.28", "129.6.15.29",    //official nist site
"132.163.4.101", "132.163.4.102", "132.163.4.103", 
   "128.138.140.44", "192.43.244.18",   
                                          //others
"131.107.1.10",                                           //microsoft
"66.243.43.21",                                           //http://tf.nist.gov/tf-cgi/servers.cgi
"216.200.93.8", "208.184.49.9", "207.126.98.204", "205.188.185.33" //http://tycho.usno.navy.mil/ntp.html
                    };

        
        /// <summary>
        /// Servers are tried in list order; the first valid reply wins and sets LastHost. If none
        /// answers, LastHost stays empty and the local UTC clock is returned.
        /// </summary>
        public DateTime GetTime()
        {
            string server = null;
            DateTime time = new DateTime();
            LastHost = "";
            foreach (var item in Servers)
            {
                server = item;
                time = GetNISTTime(server);
                // GetNISTTime signals every failure with DateTime.MinValue, so any later time
                // counts as success.
                if (time > DateTime.MinValue)
                {
                    LastHost = server;
                    break;
                }
            }
            if (string.IsNullOrEmpty(LastHost))
                time = DateTime.UtcNow;

            return time;

        }

        /// <summary>
        /// 标准GMT时间格式，校正时间，格式参见http://tf.nist.gov/service/its.htm
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        private DateTime GetNISTTime(String host)
        {
            string buffer = null;
            try
            {
                TcpClient server = new TcpClient(host, 13);
                server.ReceiveTimeout = 10000;
                StreamReader nistReader = new StreamReader(server.GetStream());
                // LastSysTime is taken after connecting and before reading, pairing the local
                // clock with the reply.
                LastSysTime = DateTime.UtcNow;
                buffer = nistReader.ReadToEnd();
                nistReader.Close();
            }
            catch (SocketException)
            {
                // Connection and read failures are not thrown; they return MinValue so the next
                // server is tried.
                return DateTime.MinValue;
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
            // Check to see that the signiture is there

            if (buffer == null || buffer.Length < 47 || buffer.Substring(38, 9) != "UTC(NIST)")
            {
                return DateTime.MinValue;
            }

            //grabbing health
            if (buffer.Substring(30, 1) != "0")
            {
                return DateTime.MinValue;
            }
            // Parse the Date
            int jDate = Int32.Parse(buffer.Substring(1, 5));
            // The year has two digits; the century comes from the day number below.
            int year = Int32.Parse(buffer.Substring(7, 2));
            int month = Int32.Parse(buffer.Substring(10, 2));
            int day = Int32.Parse(buffer.Substring(13, 2));
            int hour = Int32.Parse(buffer.Substring(16, 2));
            int min = Int32.Parse(buffer.Substring(19, 2));
            int sec = Int32.Parse(buffer.Substring(22, 2));

            // Day numbers below 15020 are rejected as out of range.
            if (jDate < 15020)
            {
                return DateTime.MinValue;
            }

            // Day number 51544 is 1999-12-31, so later days belong to the 2000s.
            if (jDate > 51544)
                year += 2000;
            else
                year += 1900;

            // The result's Kind is Unspecified even though the value is UTC.
            return new DateTime(year, month, day, hour, min, sec);


        }




    }
}
