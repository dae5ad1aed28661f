// SQL Server 替身（测试与试用）：本机 127.0.0.1 上的 TDS 7.4 服务，只做到 System.Data.SqlClient 所需为止：
// 不加密的预登录、按启动时给的用户与密码检查 SQL 登录、SQL 批处理、sp_executesql 参数化命令、
// 结果集与行数、以 SQL Server 错误返回的出错、事务管理请求（开始、提交、回滚）。
// SQL 交给 SQLite（Microsoft.Data.Sqlite）执行，启动时依次执行命令行给出的 SQL 文件（表结构，再是数据）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace StandIns
{
    public class SqlServerStandIn : IDisposable
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly TcpListener _listener;
        readonly string _user, _password, _dbFile;
        int _nextSpid = 51;

        public int Port { get; private set; }

        public SqlServerStandIn(int port, string user, string password, params string[] sqlFiles)
        {
            _user = user;
            _password = password;
            _dbFile = Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + Guid.NewGuid().ToString("N") + ".db");
            using (SqliteConnection conn = Open())
            {
                // sysobjects and syscolumns use the table name itself as id and report every table
                // as xtype 'U', whereas SQL Server uses integer object ids.
                Exec(conn, "PRAGMA journal_mode=WAL;"
                    + "CREATE VIEW sysobjects AS SELECT name COLLATE NOCASE AS id, name, 'U' AS xtype FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%';"
                    + "CREATE VIEW syscolumns AS SELECT m.name COLLATE NOCASE AS id, p.name COLLATE NOCASE AS name FROM sqlite_master AS m, pragma_table_info(m.name) AS p WHERE m.type = 'table';");
                foreach (string file in sqlFiles)
                {
                    Exec(conn, File.ReadAllText(file));
                }
            }
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>直接在替身的数据库上执行 SQL（测试准备数据用）</summary>
        public void Exec(string sql)
        {
            using (SqliteConnection conn = Open()) { Exec(conn, sql); }
        }

        static void Exec(SqliteConnection conn, string sql)
        {
            using (SqliteCommand cmd = conn.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        SqliteConnection Open()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + _dbFile + ";Pooling=False");
            conn.Open();
            // object_id returns the bare name instead of an integer id, and returns it even when
            // no such object exists, where SQL Server returns NULL.
            conn.CreateFunction("object_id", (string name) => ObjectName(name));
            conn.CreateFunction("QUOTENAME", (string name) => name == null || name.Length > 128 ? null : "[" + name.Replace("]", "]]") + "]");
            // OBJECTPROPERTY gives 1 for IsUserTable on any non-null id, table or not, and 0 for
            // every other property, where SQL Server returns NULL for unknown ids and properties.
            conn.CreateFunction("OBJECTPROPERTY", (string id, string prop) => id != null && prop == "IsUserTable" ? 1 : 0);
            return conn;
        }

        /// <summary>多段名取最后一段并去掉方括号：dbo.t 为 t，[dbo.t] 为一个名字 dbo.t</summary>
        static string ObjectName(string name)
        {
            if (name == null) return null;
            MatchCollection parts = Regex.Matches(name.Trim(), @"\[((?:[^\]]|\]\])*)\]|[^.]+");
            if (parts.Count == 0) return null;
            Match last = parts[parts.Count - 1];
            return last.Groups[1].Success ? last.Groups[1].Value.Replace("]]", "]") : last.Value;
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                int spid = Interlocked.Increment(ref _nextSpid);
                new Thread(() => new Session(this, client, spid).Run()) { IsBackground = true }.Start();
            }
        }

        /// <summary>一个客户端连接</summary>
        class Session
        {
            readonly SqlServerStandIn _server;
            readonly TcpClient _client;
            readonly NetworkStream _stream;
            readonly int _spid;
            SqliteConnection _db;
            long _tranId;

            public Session(SqlServerStandIn server, TcpClient client, int spid)
            {
                _server = server;
                _client = client;
                _stream = client.GetStream();
                _spid = spid;
            }

            public void Run()
            {
                try
                {
                    byte type, status;
                    byte[] msg;
                    while (ReadMessage(out type, out status, out msg))
                    {
                        // Status 0x08 asks for a session reset. SQL Server resets all session
                        // state, but here only an open transaction is rolled back.
                        if ((status & 0x08) != 0 && _tranId != 0)
                        {
                            // 连接池重用连接时重置会话：未结束的事务回滚
                            Exec(_db, "ROLLBACK");
                            _tranId = 0;
                        }
                        TdsWriter w = new TdsWriter();
                        switch (type)
                        {
                            case 0x12: PreLogin(w); break;
                            case 0x10: if (!Login(msg, w)) { Send(w); return; } break;
                            case 0x01: Run(w, Encoding.Unicode.GetString(msg, SkipHeaders(msg), msg.Length - SkipHeaders(msg)), new List<SqliteParameter>(), false); break;
                            case 0x03: Rpc(msg, w); break;
                            case 0x0E: Transaction(msg, w); break;
                            case 0x06: w.Done(0xFD, 0x0020, 0, 0); break;
                            default: return;
                        }
                        Send(w);
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
                finally
                {
                    if (_db != null) _db.Dispose();
                    _client.Close();
                }
            }

            bool ReadMessage(out byte type, out byte status, out byte[] msg)
            {
                MemoryStream ms = new MemoryStream();
                byte[] header = new byte[8];
                type = status = 0;
                do
                {
                    if (!ReadFull(header, 8)) { msg = null; return false; }
                    type = header[0];
                    status |= header[1];
                    byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                    if (!ReadFull(body, body.Length)) { msg = null; return false; }
                    ms.Write(body, 0, body.Length);
                } while ((header[1] & 0x01) == 0);
                msg = ms.ToArray();
                return true;
            }

            bool ReadFull(byte[] buf, int count)
            {
                int read = 0;
                while (read < count)
                {
                    int n = _stream.Read(buf, read, count - read);
                    if (n == 0) return false;
                    read += n;
                }
                return true;
            }

            void Send(TdsWriter w)
            {
                byte[] data = w.ToArray();
                int offset = 0;
                byte packetId = 1;
                do
                {
                    // Packets are always cut at 4096 bytes because the packet size the client asks
                    // for in its login is never read, while SQL Server uses the negotiated size.
                    int len = Math.Min(4088, data.Length - offset);
                    bool last = offset + len >= data.Length;
                    byte[] packet = new byte[len + 8];
                    packet[0] = 0x04;
                    packet[1] = (byte)(last ? 0x01 : 0x00);
                    packet[2] = (byte)((len + 8) >> 8);
                    packet[3] = (byte)(len + 8);
                    packet[4] = (byte)(_spid >> 8);
                    packet[5] = (byte)_spid;
                    packet[6] = packetId++;
                    Buffer.BlockCopy(data, offset, packet, 8, len);
                    _stream.Write(packet, 0, packet.Length);
                    offset += len;
                } while (offset < data.Length);
            }

            static int SkipHeaders(byte[] msg)
            {
                return msg.Length >= 4 ? BitConverter.ToInt32(msg, 0) : 0;
            }

            void PreLogin(TdsWriter w)
            {
                // VERSION, ENCRYPTION（不支持加密）, INSTOPT, THREADID, MARS
                byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
                int offset = options.Length * 5 + 1;
                for (int i = 0; i < options.Length; i++)
                {
                    w.Byte((byte)i);
                    w.UShortBE(offset);
                    w.UShortBE(options[i].Length);
                    offset += options[i].Length;
                }
                w.Byte(0xFF);
                foreach (byte[] option in options) w.Bytes(option);
            }

            bool Login(byte[] msg, TdsWriter w)
            {
                string user = LoginString(msg, 40, false);
                string password = LoginString(msg, 44, true);
                string database = LoginString(msg, 68, false);
                if (user != _server._user || password != _server._password)
                {
                    w.Error(18456, 1, 14, "Login failed for user '" + user + "'.");
                    w.Done(0xFD, 0x0002, 0, 0);
                    return false;
                }
                _db = _server.Open();
                // The requested database name is echoed back unchecked and every name maps to the
                // same SQLite file, whereas SQL Server rejects an unknown database with error
                // 4060.
                w.EnvChange(1, database == string.Empty ? "master" : database, "master");
                w.Byte(0xE3); w.UShort(3 + Collation.Length); w.Byte(7); w.Byte((byte)Collation.Length); w.Bytes(Collation); w.Byte(0);
                w.EnvChange(4, "4096", "4096");
                string progName = "Microsoft SQL Server";
                w.Byte(0xAD);
                w.UShort(1 + 4 + 1 + progName.Length * 2 + 4);
                w.Byte(1);
                w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                w.BVarChar(progName);
                w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
                w.Done(0xFD, 0, 0, 0);
                return true;
            }

            static string LoginString(byte[] msg, int pos, bool password)
            {
                int ib = BitConverter.ToUInt16(msg, pos), cch = BitConverter.ToUInt16(msg, pos + 2);
                byte[] bytes = new byte[cch * 2];
                Buffer.BlockCopy(msg, ib, bytes, 0, bytes.Length);
                if (password)
                {
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        int b = bytes[i] ^ 0xA5;
                        bytes[i] = (byte)(((b << 4) | (b >> 4)) & 0xFF);
                    }
                }
                return Encoding.Unicode.GetString(bytes);
            }

            void Transaction(byte[] msg, TdsWriter w)
            {
                int request = BitConverter.ToUInt16(msg, SkipHeaders(msg));
                try
                {
                    byte[] tranId = BitConverter.GetBytes(_tranId);
                    // Only begin (5), commit (7) and rollback (8) are handled. The isolation level
                    // and name sent with a begin are ignored, and other requests such as save
                    // points get error 50000.
                    switch (request)
                    {
                        case 5:
                            Exec(_db, "BEGIN");
                            tranId = BitConverter.GetBytes(_tranId = (_spid << 16) + Environment.TickCount % 65536 + 1);
                            w.Byte(0xE3); w.UShort(11); w.Byte(8); w.Byte(8); w.Bytes(tranId); w.Byte(0);
                            break;
                        case 7:
                        case 8:
                            Exec(_db, request == 7 ? "COMMIT" : "ROLLBACK");
                            _tranId = 0;
                            w.Byte(0xE3); w.UShort(11); w.Byte((byte)(request == 7 ? 9 : 10)); w.Byte(0); w.Byte(8); w.Bytes(tranId);
                            break;
                        default:
                            w.Error(50000, 1, 16, "The transaction request " + request + " is not supported.");
                            w.Done(0xFD, 0x0002, 0, 0);
                            return;
                    }
                    w.Done(0xFD, 0, 0, 0);
                }
                catch (SqliteException ex)
                {
                    w.Error(3902, 1, 16, ex.Message);
                    w.Done(0xFD, 0x0002, 0, 0);
                }
            }

            void Rpc(byte[] msg, TdsWriter w)
            {
                TdsReader r = new TdsReader(msg, SkipHeaders(msg));
                int nameLen = r.UShort();
                string proc = nameLen == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Chars(nameLen);
                r.UShort();
                if (proc != "sp_executesql")
                {
                    w.Error(2812, 62, 16, "Could not find stored procedure '" + proc + "'.");
                    w.Done(0xFE, 0x0002, 0, 0);
                    return;
                }
                List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
                while (r.Pos < msg.Length)
                {
                    string name = r.Chars(r.Byte());
                    r.Byte();
                    args.Add(new KeyValuePair<string, object>(name, r.Value()));
                }
                // The first two arguments are the statement and its parameter declarations. The
                // declarations are ignored, values keep the types they arrived with, and output
                // parameters are never sent back, unlike SQL Server.
                List<SqliteParameter> parms = args.Skip(2).Select(a => new SqliteParameter(a.Key, a.Value ?? DBNull.Value)).ToList();
                Run(w, (string)args[0].Value, parms, true);
            }

            /// <summary>执行 SQL，结果集、行数或错误写入应答</summary>
            void Run(TdsWriter w, string sql, List<SqliteParameter> parms, bool rpc)
            {
                byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;
                try
                {
                    // Apart from dropping the N prefix of string literals and replacing @@spid,
                    // T-SQL reaches SQLite unchanged, so syntax SQLite lacks, such as TOP or
                    // GETDATE(), fails.
                    sql = Regex.Replace(sql, @"(?<![\w'])N'", "'");
                    sql = Regex.Replace(sql, "@@spid", _spid.ToString(), RegexOptions.IgnoreCase);
                    using (SqliteCommand cmd = _db.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddRange(parms);
                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            do
                            {
                                if (reader.FieldCount > 0)
                                {
                                    long rows = WriteResult(w, reader);
                                    w.Done(doneToken, 0x0011, 0xC1, rows);
                                }
                            } while (reader.NextResult());
                            // The changed rows of the whole batch are reported as one count tagged
                            // as an insert (0xC3), whereas SQL Server sends one count per
                            // statement with its own command code.
                            if (reader.RecordsAffected >= 0)
                                w.Done(doneToken, 0x0011, 0xC3, reader.RecordsAffected);
                        }
                    }
                }
                catch (SqliteException ex)
                {
                    Match m = Regex.Match(ex.Message, @"no such (table|column): (\S+)|UNIQUE constraint|syntax error");
                    // SQLite messages are mapped by their text: no such table gives 208, no such
                    // column 207, UNIQUE 2627, syntax error 102 and anything else 50000. The
                    // message itself stays SQLite's.
                    int number = !m.Success ? 50000 : m.Groups[1].Value == "table" ? 208 : m.Groups[1].Value == "column" ? 207 : m.Value.StartsWith("UNIQUE") ? 2627 : 102;
                    w.Error(number, 1, 16, ex.Message);
                    w.Done(doneToken, 0x0003, 0, 0);
                }
                catch (InvalidOperationException ex)
                {
                    // 缺少参数值等
                    w.Error(8178, 1, 16, ex.Message);
                    w.Done(doneToken, 0x0003, 0, 0);
                }
                if (rpc)
                {
                    w.Byte(0x79); w.Int(0);
                    w.Done(0xFE, 0, 0xE0, 0);
                }
                else
                {
                    w.Done(0xFD, 0, 0, 0);
                }
            }

            /// <summary>一个结果集：按声明类型或首个非空值确定列类型，再写列信息与各行</summary>
            static long WriteResult(TdsWriter w, SqliteDataReader reader)
            {
                int n = reader.FieldCount;
                List<object[]> rows = new List<object[]>();
                string[] types = new string[n];
                while (reader.Read())
                {
                    object[] row = new object[n];
                    reader.GetValues(row);
                    for (int i = 0; i < n; i++)
                    {
                        // A column's type comes from the first non-null value, so a column with no
                        // rows or only NULLs is reported as nvarchar, while SQL Server reports the
                        // declared type.
                        if (types[i] == null && row[i] != DBNull.Value) types[i] = reader.GetDataTypeName(i).ToLowerInvariant();
                    }
                    rows.Add(row);
                }
                ColumnType[] cols = new ColumnType[n];
                w.Byte(0x81);
                w.UShort(n);
                for (int i = 0; i < n; i++)
                {
                    cols[i] = new ColumnType(types[i] ?? "nvarchar", rows.Select(row => row[i]));
                    w.Int(0);
                    w.UShort(0x0001);
                    cols[i].WriteTypeInfo(w);
                    w.BVarChar(reader.GetName(i));
                }
                foreach (object[] row in rows)
                {
                    w.Byte(0xD1);
                    for (int i = 0; i < n; i++) cols[i].WriteValue(w, row[i]);
                }
                return rows.Count;
            }
        }

        /// <summary>结果列的 TDS 类型</summary>
        class ColumnType
        {
            readonly char _kind;
            readonly int _size, _scale;

            public ColumnType(string decl, IEnumerable<object> values)
            {
                Match scale = Regex.Match(decl, @"\(\s*\d+\s*,\s*(\d+)\s*\)");
                // bit, tinyint and smallint are all sent as int, or as bigint when a value exceeds
                // the int range, so SqlDataReader.GetBoolean or GetInt16 on them throws where SQL
                // Server would succeed.
                if (Regex.IsMatch(decl, "^(int|integer|bigint|smallint|tinyint|bit)"))
                {
                    _kind = 'i';
                    _size = values.All(v => v == DBNull.Value || (Convert.ToDouble(v, CultureInfo.InvariantCulture) >= int.MinValue && Convert.ToDouble(v, CultureInfo.InvariantCulture) <= int.MaxValue)) ? 4 : 8;
                }
                else if (Regex.IsMatch(decl, "^(decimal|numeric|money)"))
                {
                    _kind = 'd';
                    _scale = scale.Success ? int.Parse(scale.Groups[1].Value) : 4;
                }
                else if (Regex.IsMatch(decl, "^(real|float|double)")) _kind = 'f';
                else if (Regex.IsMatch(decl, "^(datetime|date|smalldatetime)")) _kind = 't';
                else _kind = 's';
            }

            public void WriteTypeInfo(TdsWriter w)
            {
                switch (_kind)
                {
                    case 'i': w.Byte(0x26); w.Byte((byte)_size); break;
                    case 'd': w.Byte(0x6A); w.Byte(17); w.Byte(38); w.Byte((byte)_scale); break;
                    case 'f': w.Byte(0x6D); w.Byte(8); break;
                    case 't': w.Byte(0x6F); w.Byte(8); break;
                    default: w.Byte(0xE7); w.UShort(8000); w.Bytes(Collation); break;
                }
            }

            public void WriteValue(TdsWriter w, object v)
            {
                bool isNull = v == DBNull.Value;
                switch (_kind)
                {
                    case 'i':
                        if (isNull) { w.Byte(0); break; }
                        long l = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                        w.Byte((byte)_size);
                        w.Bytes(_size == 4 ? BitConverter.GetBytes((int)l) : BitConverter.GetBytes(l));
                        break;
                    case 'd':
                        if (isNull) { w.Byte(0); break; }
                        // Rounding is to even, so 12.345 in a scale-2 column is sent as 12.34
                        // (mantissa 1234), where SQL Server rounds half away from zero.
                        decimal d = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), _scale);
                        int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(d) * (decimal)Math.Pow(10, _scale)));
                        w.Byte(17);
                        w.Byte((byte)(d < 0 ? 0 : 1));
                        w.Int(bits[0]); w.Int(bits[1]); w.Int(bits[2]); w.Int(0);
                        break;
                    case 'f':
                        if (isNull) { w.Byte(0); break; }
                        w.Byte(8);
                        w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                        break;
                    case 't':
                        if (isNull) { w.Byte(0); break; }
                        DateTime t = DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                        w.Byte(8);
                        w.Int((t.Date - new DateTime(1900, 1, 1)).Days);
                        w.Int((int)Math.Round(t.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    default:
                        if (isNull) { w.UShort(0xFFFF); break; }
                        byte[] s = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                        w.UShort(s.Length);
                        w.Bytes(s);
                        break;
                }
            }
        }

        /// <summary>应答的字节流（小端）</summary>
        class TdsWriter
        {
            readonly MemoryStream _ms = new MemoryStream();
            public void Byte(byte b) { _ms.WriteByte(b); }
            public void Bytes(byte[] b) { _ms.Write(b, 0, b.Length); }
            public void UShort(int v) { Byte((byte)v); Byte((byte)(v >> 8)); }
            public void UShortBE(int v) { Byte((byte)(v >> 8)); Byte((byte)v); }
            public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
            public void BVarChar(string s) { Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
            public byte[] ToArray() { return _ms.ToArray(); }

            public void Done(byte token, int status, int curCmd, long count)
            {
                Byte(token); UShort(status); UShort(curCmd); Bytes(BitConverter.GetBytes(count));
            }

            public void EnvChange(byte type, string newValue, string oldValue)
            {
                Byte(0xE3);
                UShort(3 + (newValue.Length + oldValue.Length) * 2);
                Byte(type);
                BVarChar(newValue);
                BVarChar(oldValue);
            }

            public void Error(int number, byte state, byte severity, string message)
            {
                string server = "StandIn";
                Byte(0xAA);
                UShort(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4);
                Int(number); Byte(state); Byte(severity);
                UShort(message.Length); Bytes(Encoding.Unicode.GetBytes(message));
                BVarChar(server);
                Byte(0);
                Int(1);
            }
        }

        /// <summary>请求的读取：sp_executesql 的参数值</summary>
        class TdsReader
        {
            readonly byte[] _b;
            public int Pos;
            public TdsReader(byte[] b, int pos) { _b = b; Pos = pos; }
            public byte Byte() { return _b[Pos++]; }
            public int UShort() { int v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
            public int Int() { int v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
            public byte[] Bytes(int n) { byte[] r = new byte[n]; Buffer.BlockCopy(_b, Pos, r, 0, n); Pos += n; return r; }
            public string Chars(int n) { return Encoding.Unicode.GetString(Bytes(n * 2)); }

            public object Value()
            {
                byte type = Byte();
                switch (type)
                {
                    // Only intn, datetimen, decimal/numeric, nvarchar and ntext parameters are
                    // read. Any other type, such as bit, float or uniqueidentifier, throws
                    // NotSupportedException, while SQL Server accepts it.
                    case 0x26: case 0x6F:
                        {
                            Byte();
                            int len = Byte();
                            if (len == 0) return null;
                            byte[] v = Bytes(len);
                            if (type == 0x6F)
                                return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3));
                            return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v, 0) : len == 4 ? BitConverter.ToInt32(v, 0) : BitConverter.ToInt64(v, 0);
                        }
                    case 0x6A: case 0x6C:
                        {
                            Byte(); Byte();
                            int scale = Byte();
                            int len = Byte();
                            if (len == 0) return null;
                            bool positive = Byte() == 1;
                            byte[] mag = new byte[16];
                            Buffer.BlockCopy(Bytes(len - 1), 0, mag, 0, len - 1);
                            return (double)new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), !positive, (byte)scale);
                        }
                    case 0xE7:
                        {
                            UShort();
                            Bytes(5);
                            int len = UShort();
                            return len == 0xFFFF ? null : Encoding.Unicode.GetString(Bytes(len));
                        }
                    case 0x63:
                        {
                            Int();
                            Bytes(5);
                            int len = Int();
                            return len == -1 ? null : Encoding.Unicode.GetString(Bytes(len));
                        }
                    default:
                        throw new NotSupportedException("TDS type 0x" + type.ToString("X2"));
                }
            }
        }
    }
}
