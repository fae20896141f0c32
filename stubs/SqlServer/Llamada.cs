// Stand-in for SQL Server: turns one procedure call, as the pages write it
// ("quarimex$2013..dt_t$_t$prep @p0,@p1,'x',5,t$$"), into a call of the PostgreSQL function of the
// same name, every argument passed as a text parameter, and answers with its rows.
using System;
using System.Collections.Generic;
using System.Text;
using Npgsql;
using NpgsqlTypes;

public static class Llamada
{
    public static byte[] Responde(byte e_tipo, byte[] e_datos, string e_pg)
    {
        try
        {
            Peticion L_pet = e_tipo == 0x01 ? Tds.LeeBatch(e_datos) : Tds.LeeRpc(e_datos);
            List<string> L_args;
            string L_funcion = Analiza(L_pet, out L_args);
            StringBuilder L_sql = new StringBuilder("SELECT * FROM " + L_funcion + "(");
            // SQL Server would run the stored procedure with each parameter's declared type. This
            // stub instead issues SELECT * FROM "db"."name"($1,...,$n) on PostgreSQL and sends
            // every argument as text; three arguments give ($1,$2,$3).
            for (int L_i = 1; L_i <= L_args.Count; L_i++) { L_sql.Append(L_i > 1 ? ",$" : "$").Append(L_i); }
            L_sql.Append(')');

            using (NpgsqlConnection L_con = new NpgsqlConnection(e_pg))
            {
                L_con.Open();
                using (NpgsqlCommand L_cmd = new NpgsqlCommand(L_sql.ToString(), L_con))
                {
                    foreach (string L_arg in L_args)
                    {
                        L_cmd.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Text, Value = (object)L_arg ?? DBNull.Value });
                    }
                    using (NpgsqlDataReader L_lector = L_cmd.ExecuteReader())
                    {
                        List<string> L_columnas = new List<string>();
                        for (int L_i = 0; L_i < L_lector.FieldCount; L_i++) { L_columnas.Add(L_lector.GetName(L_i)); }
                        List<string[]> L_filas = new List<string[]>();
                        while (L_lector.Read())
                        {
                            string[] L_fila = new string[L_lector.FieldCount];
                            for (int L_i = 0; L_i < L_fila.Length; L_i++)
                            {
                                // Every value comes back as invariant-culture text, while SQL
                                // Server sends each column in its own type.
                                L_fila[L_i] = L_lector.IsDBNull(L_i) ? null : Convert.ToString(L_lector.GetValue(L_i), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            L_filas.Add(L_fila);
                        }
                        return Tds.Filas(L_columnas, L_filas);
                    }
                }
            }
        }
        catch (Exception L_ex) when (L_ex is NpgsqlException || L_ex is FormatException || L_ex is System.IO.InvalidDataException || L_ex is System.IO.EndOfStreamException)
        {
            return Tds.Error(L_ex.Message);
        }
    }

    // Splits "db..name arg, arg, ..." into the quoted function name and the argument values: @name
    // takes the parameter's value, 'text' ('' is a quote), and a number or a bare word their text.
    public static string Analiza(Peticion e_pet, out List<string> e_args)
    {
        string L_texto = (e_pet.Texto ?? "").Trim();
        int L_pos = 0;
        while (L_pos < L_texto.Length && !char.IsWhiteSpace(L_texto[L_pos])) { L_pos++; }
        string[] L_nombre = L_texto.Substring(0, L_pos).Split("..");
        if (L_nombre.Length != 2 || !EsPalabra(L_nombre[0]) || !EsPalabra(L_nombre[1]))
        {
            throw new FormatException("Not a procedure call: " + L_texto);
        }
        e_args = new List<string>();
        while (L_pos < L_texto.Length)
        {
            while (L_pos < L_texto.Length && char.IsWhiteSpace(L_texto[L_pos])) { L_pos++; }
            if (L_pos >= L_texto.Length) { break; }
            if (L_texto[L_pos] == '\'')
            {
                StringBuilder L_cadena = new StringBuilder();
                for (L_pos++; ; L_pos++)
                {
                    if (L_pos >= L_texto.Length) { throw new FormatException("Unclosed quotation mark: " + L_texto); }
                    if (L_texto[L_pos] != '\'') { L_cadena.Append(L_texto[L_pos]); continue; }
                    if (L_pos + 1 < L_texto.Length && L_texto[L_pos + 1] == '\'') { L_cadena.Append('\''); L_pos++; continue; }
                    L_pos++;
                    break;
                }
                e_args.Add(L_cadena.ToString());
            }
            else
            {
                int L_ini = L_pos;
                while (L_pos < L_texto.Length && L_texto[L_pos] != ',' && !char.IsWhiteSpace(L_texto[L_pos])) { L_pos++; }
                string L_palabra = L_texto.Substring(L_ini, L_pos - L_ini);
                if (L_palabra.StartsWith("@"))
                {
                    if (!e_pet.Parametros.ContainsKey(L_palabra)) { throw new FormatException("Must declare the scalar variable \"" + L_palabra + "\"."); }
                    e_args.Add(e_pet.Parametros[L_palabra]);
                }
                else if (EsPalabra(L_palabra.TrimStart('-').Replace(".", ""))) { e_args.Add(L_palabra); }
                else { throw new FormatException("Incorrect syntax near '" + L_palabra + "'."); }
            }
            while (L_pos < L_texto.Length && char.IsWhiteSpace(L_texto[L_pos])) { L_pos++; }
            if (L_pos < L_texto.Length && L_texto[L_pos++] != ',') { throw new FormatException("Incorrect syntax near '" + L_texto.Substring(L_pos - 1) + "'."); }
        }
        return "\"" + L_nombre[0].ToLowerInvariant() + "\".\"" + L_nombre[1].ToLowerInvariant() + "\"";
    }

    static bool EsPalabra(string e_palabra)
    {
        if (e_palabra.Length == 0) { return false; }
        foreach (char L_c in e_palabra)
        {
            if (!(char.IsAsciiLetterOrDigit(L_c) || L_c == '_' || L_c == '$' || L_c == '#')) { return false; }
        }
        return true;
    }
}
