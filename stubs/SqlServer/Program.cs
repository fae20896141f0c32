// Stand-in for SQL Server, which cannot run here. It speaks enough TDS on 127.0.0.1 for Mono's
// System.Data.SqlClient and hands each procedure call to PostgreSQL (see Llamada.cs). It holds no
// logic of the application.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;

public static class Program
{
    public static void Main(string[] args)
    {
        string L_dir = AppContext.BaseDirectory;
        JsonElement L_set = JsonDocument.Parse(File.ReadAllText(Path.Combine(L_dir, "settings.json"))).RootElement;
        int L_port = L_set.GetProperty("Port").GetInt32();
        string L_pg = L_set.GetProperty("Postgres").GetString();

        TcpListener L_listener = new TcpListener(IPAddress.Loopback, L_port);
        L_listener.Start();
        Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + L_port);
        while (true)
        {
            TcpClient L_client = L_listener.AcceptTcpClient();
            Task.Run(() => Atiende(L_client, L_pg));
        }
    }

    // One connection: handshake, then one procedure call per request until the client leaves.
    static void Atiende(TcpClient e_client, string e_pg)
    {
        using (e_client)
        {
            try
            {
                Stream L_red = e_client.GetStream();
                while (true)
                {
                    byte L_tipo;
                    byte[] L_datos = Tds.LeeMensaje(L_red, out L_tipo);
                    if (L_datos == null) { return; }
                    switch (L_tipo)
                    {
                        case 0x12: Tds.Envia(L_red, Tds.Prelogin()); break;
                        case 0x10: Tds.Envia(L_red, Tds.Login()); break;
                        case 0x01: case 0x03: Tds.Envia(L_red, Llamada.Responde(L_tipo, L_datos, e_pg)); break;
                        default: Tds.Envia(L_red, Tds.Error("Unsupported TDS message " + L_tipo)); break;
                    }
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }
}
