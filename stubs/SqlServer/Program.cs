// Stand-in for SQL Server, which does not run here: a small TDS listener on 127.0.0.1 that speaks
// just enough of the protocol for System.Data.SqlClient and hands every SQL batch to one SQLite
// database kept in memory for the life of the process.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

var db = new SqliteConnection("Data Source=:memory:");
db.Open();
int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client)).Start();
}

void Serve(TcpClient client)
{
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            var (type, body) = Receive(stream);
            var reply = new MemoryStream();
            var w = new BinaryWriter(reply);
            if (type == 0x12) // PRELOGIN: VERSION 16.0, ENCRYPTION not supported
                w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
            else if (type == 0x10) // LOGIN7: any login is accepted; ENVCHANGE gives the collation that string parameters are sent in
            {
                w.Write(new byte[] { 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 });
                w.Write((byte)0xAD);
                w.Write((ushort)(1 + 4 + 1 + 12 + 4));
                w.Write((byte)1);
                w.Write(new byte[] { 0x74, 0, 0, 4 });
                Name(w, "SQLite");
                w.Write(new byte[] { 16, 0, 0, 0 });
                Done(w, 0, 0);
            }
            else if (type == 0x01) // SQL_BATCH: ALL_HEADERS, then the UTF-16LE text
            {
                int skip = BitConverter.ToInt32(body, 0);
                lock (db) Batch(w, Encoding.Unicode.GetString(body, skip, body.Length - skip));
            }
            else if (type == 0x03) // RPC to sp_executesql: ALL_HEADERS, the procedure, its flags, then the statement, the declarations and each value
            {
                var r = new BinaryReader(new MemoryStream(body));
                r.ReadBytes(r.ReadInt32() - 4);
                int procedure = r.ReadUInt16();
                r.ReadBytes(procedure == 0xFFFF ? 4 : procedure * 2 + 2);
                var values = new List<(string, object)>();
                while (r.BaseStream.Position < body.Length)
                    values.Add((Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)), Value(r)));
                lock (db) Batch(w, (string)values[0].Item2, values.Skip(2));
            }
            Send(stream, reply.ToArray());
        }
    }
    catch (Exception) { } // the client went away
}

void Batch(BinaryWriter w, string sql, IEnumerable<(string, object)> values = null)
{
    try
    {
        using var command = new SqliteCommand(sql, db);
        foreach (var (name, value) in values ?? [])
            command.Parameters.AddWithValue(name, value);
        using var r = command.ExecuteReader();
        do
        {
            if (r.FieldCount == 0) continue;
            w.Write((byte)0x81);
            w.Write((ushort)r.FieldCount);
            for (int i = 0; i < r.FieldCount; i++)
            {
                w.Write(0);
                w.Write((ushort)1);
                w.Write((byte)0xE7); // NVARCHAR(4000)
                w.Write((ushort)8000);
                w.Write(new byte[] { 9, 4, 0xD0, 0, 0x34 });
                Name(w, r.GetName(i));
            }
            long rows = 0;
            for (; r.Read(); rows++)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < r.FieldCount; i++)
                {
                    if (r.IsDBNull(i)) { w.Write((ushort)0xFFFF); continue; }
                    var text = Encoding.Unicode.GetBytes(Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
                    w.Write((ushort)text.Length);
                    w.Write(text);
                }
            }
            Done(w, 0x11, rows);
        } while (r.NextResult());
        Done(w, 0x10, Math.Max(0, r.RecordsAffected));
    }
    catch (Exception e)
    {
        var message = Encoding.Unicode.GetBytes(e.Message);
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + message.Length + 1 + 1 + 4));
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)e.Message.Length);
        w.Write(message);
        w.Write((short)0); // no server or procedure name
        w.Write(1);
        Done(w, 2, 0);
    }
}

// One RPC parameter value: NVARCHAR (what a string becomes) or INTN (what an integer becomes).
static object Value(BinaryReader r)
{
    r.ReadByte(); // status flags
    if (r.ReadByte() == 0xE7)
    {
        r.ReadBytes(7); // the longest length and the collation
        int length = r.ReadUInt16();
        return length == 0xFFFF ? DBNull.Value : Encoding.Unicode.GetString(r.ReadBytes(length));
    }
    r.ReadByte();
    var data = r.ReadBytes(r.ReadByte());
    return data.Length switch { 0 => DBNull.Value, 1 => data[0], 2 => BitConverter.ToInt16(data), 4 => BitConverter.ToInt32(data), _ => BitConverter.ToInt64(data) };
}

static void Name(BinaryWriter w, string text)
{
    w.Write((byte)text.Length);
    w.Write(Encoding.Unicode.GetBytes(text));
}

static void Done(BinaryWriter w, ushort status, long rows)
{
    w.Write((byte)0xFD);
    w.Write(status);
    w.Write((ushort)0);
    w.Write(rows);
}

static (byte, byte[]) Receive(Stream stream)
{
    var body = new MemoryStream();
    var header = new byte[8];
    do
    {
        stream.ReadExactly(header);
        var data = new byte[(header[2] << 8 | header[3]) - 8];
        stream.ReadExactly(data);
        body.Write(data);
    } while ((header[1] & 1) == 0);
    return (header[0], body.ToArray());
}

static void Send(Stream stream, byte[] data)
{
    int at = 0;
    do
    {
        int n = Math.Min(4088, data.Length - at);
        stream.Write(new byte[] { 4, (byte)(at + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
        stream.Write(data, at, n);
        at += n;
    } while (at < data.Length);
}
