// Stand-in for SQL Server, which can't be had here: a small TDS 7.4 server on 127.0.0.1 that runs each
// SQL batch on an in-memory SQLite database made from a schema script. The catalog that the wizard reads
// (sysobjects, INFORMATION_SCHEMA) is built from that database's real tables; master.dbo.sysdatabases lists
// master and that database, named after the script file. No TLS, no login check.
// Start: mono SqlServerStub.exe PORT SCHEMA.sql
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
    public class TdsServer
    {
        private const string Catalog = @"
ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;
ATTACH DATABASE ':memory:' AS master;
CREATE TABLE master.sysdatabases (name TEXT);
CREATE TEMP VIEW catalog_tables AS SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';
CREATE TEMP VIEW sysobjects AS SELECT name, 'U' AS xtype FROM catalog_tables;
CREATE TEMP VIEW catalog_keys AS SELECT t.name AS TABLE_NAME, c.name AS COLUMN_NAME FROM catalog_tables t, pragma_table_info(t.name) c WHERE c.pk > 0;
CREATE TEMP VIEW catalog_fks AS SELECT 'FK_' || t.name || '_' || f.id AS CONSTRAINT_NAME, t.name AS TABLE_NAME, f.""from"" AS COLUMN_NAME, f.""table"" AS REF_TABLE
    FROM catalog_tables t, pragma_foreign_key_list(t.name) f;
CREATE TABLE INFORMATION_SCHEMA.COLUMNS AS SELECT t.name AS TABLE_NAME, c.name AS COLUMN_NAME,
    lower(trim(CASE WHEN instr(c.type, '(') > 0 THEN substr(c.type, 1, instr(c.type, '(') - 1) ELSE c.type END)) AS DATA_TYPE,
    CASE WHEN c.type LIKE '%char(%' OR c.type LIKE '%binary(%' THEN CAST(substr(c.type, instr(c.type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH,
    CASE WHEN c.""notnull"" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE
    FROM catalog_tables t, pragma_table_info(t.name) c ORDER BY t.name, c.cid;
CREATE TABLE INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS
    SELECT DISTINCT 'PK_' || TABLE_NAME AS CONSTRAINT_NAME, TABLE_NAME, 'PRIMARY KEY' AS CONSTRAINT_TYPE FROM catalog_keys
    UNION SELECT CONSTRAINT_NAME, TABLE_NAME, 'FOREIGN KEY' FROM catalog_fks;
CREATE TABLE INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS AS
    SELECT DISTINCT CONSTRAINT_NAME, 'PK_' || REF_TABLE AS UNIQUE_CONSTRAINT_NAME FROM catalog_fks;
CREATE TABLE INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE AS
    SELECT TABLE_NAME, COLUMN_NAME, 'PK_' || TABLE_NAME AS CONSTRAINT_NAME FROM catalog_keys
    UNION ALL SELECT TABLE_NAME, COLUMN_NAME, CONSTRAINT_NAME FROM catalog_fks;";

        // Latin1_General_CI_AS: LCID 0x0409, flags, sort id 0x34.
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly SqliteConnection _db = new SqliteConnection("Data Source=:memory:");
        private readonly TcpListener _listener;

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public static void Main(string[] args)
        {
            TdsServer server = new TdsServer(int.Parse(args[0]), args[1]);
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1,{0}", server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Port 0 takes a free port; Port tells which.</summary>
        public TdsServer(int port, string schemaFile)
        {
            _db.Open();
            using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(schemaFile) + ";" + Catalog, _db))
                cmd.ExecuteNonQuery();
            // Only a name column exists here, whereas SQL Server's sysdatabases also has columns
            // such as dbid and crdate.
            using (SqliteCommand cmd = new SqliteCommand("INSERT INTO master.sysdatabases VALUES ('master'), (@name)", _db))
            {
                cmd.Parameters.AddWithValue("@name", Path.GetFileNameWithoutExtension(schemaFile));
                cmd.ExecuteNonQuery();
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Answers one client's messages until it goes.</summary>
        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    // Only PRELOGIN, LOGIN7 and SQL batch messages get a reply in this stub; any
                    // other type, such as an RPC request or an attention, is read and left
                    // unanswered, whereas SQL Server answers each.
                    if (type == 0x12)
                        Send(stream, PreLoginAnswer());
                    else if (type == 0x10)
                        Send(stream, LoginAnswer());
                    else if (type == 0x01)
                    {
                        // ALL_HEADERS starts with its own total length; the SQL text follows.
                        int headers = BitConverter.ToInt32(message, 0);
                        Send(stream, Run(Encoding.Unicode.GetString(message, headers, message.Length - headers)));
                    }
                }
            }
        }

        /// <summary>Reads packets up to the one marked last (status bit 0x01); null once the client has gone.</summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8))
                    return null;
                type = header[0];
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, payload, payload.Length))
                    return null;
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            try
            {
                for (int read = 0, n; read < count; read += n)
                    if ((n = stream.Read(buffer, read, count - read)) == 0)
                        return false;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>Sends a tabular result (type 0x04) in packets that fit the client's smallest packet size.</summary>
        private static void Send(Stream stream, byte[] message)
        {
            const int chunk = 4096 - 8;
            int offset = 0;
            byte id = 1;
            do
            {
                int length = Math.Min(chunk, message.Length - offset);
                bool last = offset + length == message.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 }, 0, 8);
                stream.Write(message, offset, length);
                offset += length;
            } while (offset < message.Length);
        }

        private static byte[] PreLoginAnswer()
        {
            // VERSION (6 bytes at offset 11), ENCRYPTION (1 byte at offset 17), terminator, then the data:
            // version 15.0.2000, and ENCRYPT_NOT_SUP so that nothing is encrypted.
            return new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 };
        }

        /// <summary>
        /// Only LOGINACK and DONE are sent, whereas SQL Server also sends ENVCHANGE tokens around
        /// the LOGINACK, such as the current database and the packet size.
        /// </summary>
        private static byte[] LoginAnswer()
        {
            return Tokens(w =>
            {
                Token(w, 0xAD, t =>
                {
                    t.Write((byte)1);
                    t.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                    WriteBVarchar(t, "SqlServerStub");
                    t.Write(new byte[] { 15, 0, 0x07, 0xD0 });
                });
                Done(w, 0, 0, 0);
            });
        }

        /// <summary>
        /// Runs one batch, SQL Server's three-part names (master.dbo.x) read as SQLite's two-part ones (master.x).
        /// Integer-only columns go out as INTN 4 (read back as Int32), every other column
        /// as NVARCHAR; an error SQLite raises goes back as ERROR, so the client throws SqlException.
        /// </summary>
        private byte[] Run(string sql)
        {
            List<object[]> rows = new List<object[]>();
            string[] names;
            try
            {
                lock (_db)
                    using (SqliteCommand cmd = new SqliteCommand(sql.Replace(".dbo.", "."), _db))
                    using (SqliteDataReader reader = cmd.ExecuteReader())
                    {
                        names = new string[reader.FieldCount];
                        for (int i = 0; i < names.Length; i++)
                            names[i] = reader.GetName(i);
                        while (reader.Read())
                        {
                            object[] row = new object[names.Length];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
            }
            catch (SqliteException e)
            {
                return Tokens(w =>
                {
                    Token(w, 0xAA, t =>
                    {
                        t.Write(50000);
                        t.Write((byte)1);
                        t.Write((byte)16);
                        t.Write((ushort)e.Message.Length);
                        t.Write(Encoding.Unicode.GetBytes(e.Message));
                        WriteBVarchar(t, "SqlServerStub");
                        WriteBVarchar(t, "");
                        t.Write(1);
                    });
                    Done(w, 0x0002, 0xC1, 0);
                });
            }

            bool[] isInt = new bool[names.Length];
            for (int i = 0; i < names.Length; i++)
                isInt[i] = rows.TrueForAll(r => r[i] is DBNull || (r[i] is long && (long)r[i] >= int.MinValue && (long)r[i] <= int.MaxValue));

            return Tokens(w =>
            {
                w.Write((byte)0x81);
                w.Write((ushort)names.Length);
                for (int i = 0; i < names.Length; i++)
                {
                    w.Write(0u);
                    w.Write((ushort)0x0001);
                    if (isInt[i])
                        w.Write(new byte[] { 0x26, 4 });
                    else
                    {
                        w.Write((byte)0xE7);
                        w.Write((ushort)8000);
                        w.Write(Collation);
                    }
                    WriteBVarchar(w, names[i]);
                }
                foreach (object[] row in rows)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (isInt[i] && row[i] is DBNull)
                            w.Write((byte)0);
                        else if (isInt[i])
                        {
                            w.Write((byte)4);
                            w.Write((int)(long)row[i]);
                        }
                        else if (row[i] is DBNull)
                            w.Write((ushort)0xFFFF);
                        else
                        {
                            byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                            w.Write((ushort)text.Length);
                            w.Write(text);
                        }
                    }
                }
                Done(w, 0x0010, 0xC1, rows.Count);
            });
        }

        private static byte[] Tokens(Action<BinaryWriter> write)
        {
            MemoryStream ms = new MemoryStream();
            using (BinaryWriter w = new BinaryWriter(ms))
                write(w);
            return ms.ToArray();
        }

        /// <summary>A token whose body is preceded by its length (u16).</summary>
        private static void Token(BinaryWriter w, byte type, Action<BinaryWriter> body)
        {
            byte[] data = Tokens(body);
            w.Write(type);
            w.Write((ushort)data.Length);
            w.Write(data);
        }

        private static void Done(BinaryWriter w, ushort status, ushort command, long count)
        {
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        private static void WriteBVarchar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
