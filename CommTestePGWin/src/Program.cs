/*
 * Console check that gets the endpoint list through APIHelper.GetIPs. It then opens a TCP
 * connection to every address each hostname resolves to, in list order, and prints [ok] for each
 * success. The first DNS or connection failure waits for Enter and exits with -1, and a missing or
 * empty list also exits with -1.
 */
using CommTestePGWin.Entities;
using CommTestePGWin.Helpers;

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace CommTestePGWin
{
    class Program
    {
        public static async Task<int> Main(string[] args)
        {
            Console.Title = "CommTestePGWin";

            Console.WriteLine(
                "***********************************************************" + Environment.NewLine +
                "*** Ferramenta de validação de IPs para o QuadaNex Windows ***" + Environment.NewLine +
                "***********************************************************" + Environment.NewLine
            );

            // Null here covers both server errors and transport failures, because GetIPs reports
            // them itself.
            IList<EnvironmentIP> ipList = await APIHelper.GetIPs();

            if (ipList == null || ipList.Count < 1)
            {
                Console.WriteLine("Não foram encontrados IPs para teste. Tente novamente mais tarde ou entre em contato conosco.");
                Console.ReadKey();
                return -1;
            }

            Console.WriteLine(Environment.NewLine + "Estes são IPs produtivos que precisam estar liberados na infraestrutura do parceiro/cliente antes do uso da aplicação, para garantir seu correto funcionamento.");
            Console.WriteLine(Environment.NewLine + "***************** Iniciando teste de IPs *****************" + Environment.NewLine);
            bool error = false;
            bool errorsHappened = false;

            foreach (EnvironmentIP ip in ipList)
            {
                // Every address a hostname resolves to is tried, so one host can produce several
                // lines. A DNS failure here is reported as a failed check.
                IPAddress[] addresses;
                try
                {
                    addresses = Dns.GetHostEntry(ip.Hostname).AddressList;
                }
                catch
                {
                    errorsHappened = true;
                    Console.Error.WriteLine(Environment.NewLine + $"Error - Falha na resolução do {ip.Hostname}. Porta [{ip.Port}]");
                    Console.ReadLine();
                    return -1;
                }
                foreach (IPAddress ipTeste in addresses)
                {
                    error = false;
                    // A new client for each address. Disposing it after a successful Connect
                    // closes the connection, since only reachability is tested.
                    TcpClient socketClient = new TcpClient();
                    try
                    {
                        // Written without a newline, so either " - [ok]" completes the line or the
                        // error message starts on a new line.
                        Console.Write($"Teste Conexão Ip ({ip.Fonte.Nome}): [{ipTeste}]. Porta [{ip.Port}]");
                        // Blocks until the connection opens or fails. A refused or timed-out
                        // attempt throws into the catch.
                        socketClient.Connect(ipTeste, ip.Port);
                    }
                    catch
                    {
                        error = true;
                        errorsHappened = true;
                        Console.Error.WriteLine(Environment.NewLine + $"Error - Falha na conexão com  o {ip.Hostname}. Porta [{ip.Port}]");
                        Console.ReadLine();
                        // Returning here ends the run, so later addresses and hosts are not
                        // tested.
                        return -1;
                    }

                    if (!error)
                        Console.WriteLine($" - [ok]");

                    socketClient.Dispose();
                }
            }


            Console.WriteLine(Environment.NewLine + "******************* Testes finalizados! *******************" + Environment.NewLine);
            if (errorsHappened) { Console.ReadKey(); } 
            // Reached only when every lookup and every connection succeeded.
            return 0;
        }
    }
}
