using System;
using System.Data.Odbc;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Resources;

namespace PAlogin
{
    class Program
    {
        static void Main(string[] args)
        {  
            //Read the options file   
            try
            {    
                XmlDocument optionDoc = new XmlDocument();
                optionDoc.Load(Path.GetDirectoryName(Application.ExecutablePath) + "\\options.xml");

                // Local Variables
                string userName = System.Environment.UserName.ToLower();

                string DeviceID = optionDoc.SelectSingleNode("OPTIONS/PersonalAnalytics/AgentID").InnerText;

                // ID attributes must hold the lower-case user name, which may hold an apostrophe but no
                // double quote; a missing node throws on InnerText and is reported below.
                string PersonalAnalytics_User = optionDoc.SelectSingleNode("OPTIONS/PersonalAnalytics/User[@ID=\"" + userName + "\"]/Username").InnerText;
                string PersonalAnalytics_Pass = optionDoc.SelectSingleNode("OPTIONS/PersonalAnalytics/User[@ID=\"" + userName + "\"]/Password").InnerText;


                Console.WriteLine("#DeviceID: " + DeviceID);
                // Fewer than two arguments throws here, reported as a data file failure.
                Console.WriteLine(args[0]);
                Console.WriteLine(args[1]);

            }
            catch (Exception ex)
            {
                String message = ex.ToString();
                // Keeps only the first line of ex.ToString(), the type and message, dropping the
                // stack trace.
                message = message.Substring(0, message.IndexOf('\n'));
                Console.Error.WriteLine("Failed to read data file: " + message);
            }
        }
    }
}
