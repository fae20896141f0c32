// Stand-in for SQL Server: the TDS 7.4 packets, tokens and request formats that Mono's SqlClient uses
// (each method below says what it reads or writes). No TLS, transactions or other statements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// A request as the client sent it: the statement text and its parameters by name.
public class Peticion
{
    public string Texto;
    public Dictionary<string, string> Parametros = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
}

public static class Tds
{
    static readonly byte[] G_collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const int G_paquete = 4096;

    // Reads packets until the one marked last; null when the client has closed the connection.
    public static byte[] LeeMensaje(Stream e_red, out byte e_tipo)
    {
        MemoryStream L_mensaje = new MemoryStream();
        e_tipo = 0;
        while (true)
        {
            byte[] L_cab = LeeExacto(e_red, 8);
            if (L_cab == null) { return null; }
            e_tipo = L_cab[0];
            int L_long = (L_cab[2] << 8) | L_cab[3];
            byte[] L_cuerpo = LeeExacto(e_red, L_long - 8);
            if (L_cuerpo == null) { return null; }
            L_mensaje.Write(L_cuerpo, 0, L_cuerpo.Length);
            if ((L_cab[1] & 0x01) != 0) { return L_mensaje.ToArray(); }
        }
    }

    static byte[] LeeExacto(Stream e_red, int e_cuantos)
    {
        byte[] L_buf = new byte[e_cuantos];
        int L_leidos = 0;
        while (L_leidos < e_cuantos)
        {
            int L_n = e_red.Read(L_buf, L_leidos, e_cuantos - L_leidos);
            if (L_n <= 0) { return null; }
            L_leidos += L_n;
        }
        return L_buf;
    }

    // Sends a response (type 0x04) in packets of the client's size.
    public static void Envia(Stream e_red, byte[] e_datos)
    {
        int L_pos = 0;
        byte L_id = 1;
        do
        {
            int L_trozo = Math.Min(G_paquete - 8, e_datos.Length - L_pos);
            bool L_ultimo = L_pos + L_trozo >= e_datos.Length;
            int L_long = L_trozo + 8;
            byte[] L_cab = { 0x04, (byte)(L_ultimo ? 0x01 : 0x00), (byte)(L_long >> 8), (byte)L_long, 0, 0, L_id++, 0 };
            e_red.Write(L_cab, 0, 8);
            e_red.Write(e_datos, L_pos, L_trozo);
            L_pos += L_trozo;
        } while (L_pos < e_datos.Length);
        e_red.Flush();
    }

    // PRELOGIN answer: a version and ENCRYPTION = 0x02 (not supported), so no TLS starts.
    public static byte[] Prelogin()
    {
        return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF,
                            0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02 };
    }

    // LOGIN7 is accepted whatever the user: collation, LOGINACK (TDS 7.4), DONE.
    public static byte[] Login()
    {
        MemoryStream L_m = new MemoryStream();
        BinaryWriter L_w = new BinaryWriter(L_m);
        L_w.Write((byte)0xE3); L_w.Write((ushort)8); L_w.Write((byte)7);
        L_w.Write((byte)5); L_w.Write(G_collation); L_w.Write((byte)0);
        byte[] L_prog = Encoding.Unicode.GetBytes("SqlServer stand-in");
        L_w.Write((byte)0xAD); L_w.Write((ushort)(1 + 4 + 1 + L_prog.Length + 4));
        L_w.Write((byte)1); L_w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        L_w.Write((byte)(L_prog.Length / 2)); L_w.Write(L_prog); L_w.Write(new byte[] { 1, 0, 0, 0 });
        L_w.Write(Done(0, 0));
        return L_m.ToArray();
    }

    public static byte[] Done(ushort e_estado, long e_filas)
    {
        MemoryStream L_m = new MemoryStream();
        BinaryWriter L_w = new BinaryWriter(L_m);
        L_w.Write((byte)0xFD); L_w.Write(e_estado); L_w.Write((ushort)0); L_w.Write(e_filas);
        return L_m.ToArray();
    }

    // An ERROR of class 16 (the client raises SqlException and keeps the connection), then DONE.
    public static byte[] Error(string e_mensaje)
    {
        byte[] L_texto = Encoding.Unicode.GetBytes(e_mensaje);
        MemoryStream L_m = new MemoryStream();
        BinaryWriter L_w = new BinaryWriter(L_m);
        L_w.Write((byte)0xAA); L_w.Write((ushort)(4 + 1 + 1 + 2 + L_texto.Length + 1 + 1 + 4));
        L_w.Write(50000); L_w.Write((byte)1); L_w.Write((byte)16);
        L_w.Write((ushort)(L_texto.Length / 2)); L_w.Write(L_texto);
        L_w.Write((byte)0); L_w.Write((byte)0); L_w.Write(1);
        L_w.Write(Done(0x0002, 0));
        return L_m.ToArray();
    }

    // The rows as NVARCHAR columns, NULL as NULL, then DONE with the count.
    public static byte[] Filas(List<string> e_columnas, List<string[]> e_filas)
    {
        MemoryStream L_m = new MemoryStream();
        BinaryWriter L_w = new BinaryWriter(L_m);
        L_w.Write((byte)0x81); L_w.Write((ushort)e_columnas.Count);
        foreach (string L_col in e_columnas)
        {
            byte[] L_nom = Encoding.Unicode.GetBytes(L_col);
            L_w.Write(0); L_w.Write((ushort)0x0001); L_w.Write((byte)0xE7); L_w.Write((ushort)0xFFFF);
            L_w.Write(G_collation); L_w.Write((byte)(L_nom.Length / 2)); L_w.Write(L_nom);
        }
        foreach (string[] L_fila in e_filas)
        {
            L_w.Write((byte)0xD1);
            foreach (string L_val in L_fila)
            {
                // nvarchar(max) values go as PLP: total length, chunks, a zero chunk; NULL is all ones.
                if (L_val == null) { L_w.Write(ulong.MaxValue); continue; }
                byte[] L_bytes = Encoding.Unicode.GetBytes(L_val);
                L_w.Write((ulong)L_bytes.Length);
                if (L_bytes.Length > 0) { L_w.Write(L_bytes.Length); L_w.Write(L_bytes); }
                L_w.Write(0);
            }
        }
        L_w.Write(Done(0x0010, e_filas.Count));
        return L_m.ToArray();
    }

    // SQLBatch: ALL_HEADERS, then the text in UTF-16LE.
    public static Peticion LeeBatch(byte[] e_datos)
    {
        int L_cab = BitConverter.ToInt32(e_datos, 0);
        return new Peticion { Texto = Encoding.Unicode.GetString(e_datos, L_cab, e_datos.Length - L_cab) };
    }

    // RPC: sp_executesql with the statement, the declarations, then the named values.
    public static Peticion LeeRpc(byte[] e_datos)
    {
        BinaryReader L_r = new BinaryReader(new MemoryStream(e_datos));
        L_r.ReadBytes(L_r.ReadInt32() - 4);
        ushort L_nombre = L_r.ReadUInt16();
        if (L_nombre == 0xFFFF)
        {
            ushort L_proc = L_r.ReadUInt16();
            if (L_proc != 10) { throw new InvalidDataException("Only sp_executesql is served, not procedure " + L_proc); }
        }
        else { L_r.ReadBytes(L_nombre * 2); }
        L_r.ReadUInt16();
        Peticion L_pet = new Peticion();
        int L_orden = 0;
        while (L_r.BaseStream.Position < L_r.BaseStream.Length)
        {
            string L_param = Encoding.Unicode.GetString(L_r.ReadBytes(L_r.ReadByte() * 2));
            L_r.ReadByte();
            string L_valor = LeeValor(L_r);
            if (L_orden == 0) { L_pet.Texto = L_valor; }
            else if (L_orden > 1) { L_pet.Parametros[L_param] = L_valor; }
            L_orden++;
        }
        return L_pet;
    }

    // A parameter's type info and value, as text (null for NULL): nvarchar(4000) or int, what the pages send.
    static string LeeValor(BinaryReader e_r)
    {
        byte L_tipo = e_r.ReadByte();
        switch (L_tipo)
        {
            case 0xE7:
                e_r.ReadBytes(7); // max length, collation
                ushort L_long = e_r.ReadUInt16();
                return L_long == 0xFFFF ? null : Encoding.Unicode.GetString(e_r.ReadBytes(L_long));
            case 0x26:
                e_r.ReadByte();
                switch (e_r.ReadByte())
                {
                    case 0: return null;
                    case 1: return e_r.ReadByte().ToString();
                    case 2: return e_r.ReadInt16().ToString();
                    case 4: return e_r.ReadInt32().ToString();
                    default: return e_r.ReadInt64().ToString();
                }
            default:
                throw new InvalidDataException("Unsupported parameter type 0x" + L_tipo.ToString("X2"));
        }
    }
}
