using System.Diagnostics;
using System.Xml;
using System.IO;
using System;
using System.Net;
using System.Threading;

namespace TorraZo
{
    class Program
    {
        static void Main(string[] args)
        {
            Process[] pname = Process.GetProcessesByName("BeldeBex.Win");
            if (pname.Length != 0)
            {
                foreach (Process proc in pname)
                {
                    proc.Kill();
                }
            }
            Console.WriteLine(@"
                    ____   ____.__        __ __________               ______________________________ 
                    \   \ /   /|__| _____/  |\______   \____   __ __  \_   _____|______   \______   \
                     \   Y   / |  |/ __ \   __\       _|__  \ |  |  \  |    __)_ |       _/|     ___/
                      \     /  |  \  ___/|  | |    |   \/ __ \|  |  /  |        \|    |   \|    |    
                       \___/   |__|\___  >__| |____|_  (____  /____/  /_______  /|____|_  /|____|    
                                       \/            \/     \/                \/        \/           
            ");
            Thread.Sleep(3000);
            string baseUrl = "http://dl.updates.example/new/";
            File.Delete("Model.xafml");
            XmlTextReader reader = new XmlTextReader("DownloadList.xml");
            reader.XmlResolver = null;
            while (reader.Read())
            {
                XmlNodeType nType = reader.NodeType;
                switch (nType)
                {
                    case XmlNodeType.Text:
                        string cDir = Environment.CurrentDirectory;
                        string fName = reader.Value;
                        string fNameExisted = cDir + string.Format(@"\{0}", fName); ;
                        Console.WriteLine("File name " + fNameExisted);
                        var fileDownloaded = File.Exists(fNameExisted);
                        string fUrl = baseUrl + fName;
                        try
                        {
                            Console.WriteLine("Bat dau tai file " + fName);
                            Uri url = new Uri(fUrl);
                            var wClient = new WebClient
                            {
                                Headers = { { HttpRequestHeader.UserAgent,
                                "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/46.0.2490.33 Safari/537.36" } }
                            };
                            wClient.DownloadFile(url,
                                cDir + string.Format(@"\{0}", fName)); //Xác định nơi lưu file
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Phat sinh loi: " + ex);
                            Console.ReadKey();
                            break;
                        }
                        break;
                    case XmlNodeType.Element:
                        break;
                    case XmlNodeType.EndElement:
                        break;
                    default:
                        break;
                }
            }
            Console.ReadLine();
        }
    }
}
