// Stand-in for SQL Server: one client connection speaking the TDS protocol (PRELOGIN, LOGIN7, SQL batches,
// RPC calls of sp_executesql and of stored procedures by name), answering from the SqlEngine.
using System.Globalization;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

sealed class TdsSession
{
    const int PacketSize = 4096;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime SqlEpoch = new DateTime(1900, 1, 1);

    readonly TcpClient m_client;
    readonly NetworkStream m_stream;
    readonly SqlEngine m_engine;
    byte m_packetId;

    public TdsSession(TcpClient client, SqlEngine engine)
    {
        m_client = client;
        m_stream = client.GetStream();
        m_engine = engine;
    }

    public void Run()
    {
        try
        {
            while (ReadMessage(out byte type, out byte[] payload))
            {
                MemoryStream tokens = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(tokens, Encoding.Unicode);
                switch (type)
                {
                    case 0x12: WritePreloginResponse(writer); break;
                    // Answers any LOGIN7 without reading it, so user name, password and database
                    // are ignored and login always succeeds; SQL Server checks the credentials and
                    // can refuse the login.
                    case 0x10: WriteLoginResponse(writer); break;
                    case 0x01: RunBatch(writer, payload); break;
                    case 0x03: RunRpc(writer, payload); break;
                    case 0x06: WriteDone(writer, 0xFD, 0x0020, 0, 0); break;
                    default:
                        WriteError(writer, "Unsupported TDS message type 0x" + type.ToString("X2"));
                        WriteDone(writer, 0xFD, 0x0002, 0, 0);
                        break;
                }
                Send(tokens.ToArray());
            }
        }
        catch (IOException)
        {
        }
        finally
        {
            m_client.Close();
        }
    }

    bool ReadMessage(out byte type, out byte[] payload)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(header))
            {
                payload = null;
                return false;
            }
            type = header[0];
            byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
            if (!ReadExactly(data))
            {
                payload = null;
                return false;
            }
            message.Write(data, 0, data.Length);
        } while ((header[1] & 0x01) == 0);
        payload = message.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int count = m_stream.Read(buffer, read, buffer.Length - read);
            if (count == 0)
                return false;
            read += count;
        }
        return true;
    }

    void Send(byte[] tokens)
    {
        int offset = 0;
        do
        {
            int length = Math.Min(PacketSize - 8, tokens.Length - offset);
            bool last = offset + length == tokens.Length;
            byte[] packet = new byte[length + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[6] = ++m_packetId;
            Array.Copy(tokens, offset, packet, 8, length);
            m_stream.Write(packet, 0, packet.Length);
            offset += length;
        } while (offset < tokens.Length);
    }

    static void WritePreloginResponse(BinaryWriter writer)
    {
        // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS; then the terminator and the data.
        byte[][] data = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int offset = data.Length * 5 + 1;
        for (int option = 0; option < data.Length; option++)
        {
            writer.Write((byte)option);
            writer.Write(new[] { (byte)(offset >> 8), (byte)offset, (byte)(data[option].Length >> 8), (byte)data[option].Length });
            offset += data[option].Length;
        }
        writer.Write((byte)0xFF);
        foreach (byte[] value in data)
            writer.Write(value);
    }

    static void WriteLoginResponse(BinaryWriter writer)
    {
        WriteEnvChange(writer, 1, BVarChar("master"), BVarChar("master"));
        WriteEnvChange(writer, 7, new byte[] { (byte)Collation.Length }.Concat(Collation).ToArray(), new byte[] { 0 });
        byte[] programName = BVarChar("SQL Server stand-in");
        writer.Write((byte)0xAD);
        writer.Write((ushort)(1 + 4 + programName.Length + 4));
        writer.Write((byte)1);
        writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        writer.Write(programName);
        writer.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        string packetSize = PacketSize.ToString(CultureInfo.InvariantCulture);
        // Always reports a packet size of 4096 and ignores the size the client requested in
        // LOGIN7, which SQL Server would normally honor.
        WriteEnvChange(writer, 4, BVarChar(packetSize), BVarChar(packetSize));
        WriteDone(writer, 0xFD, 0, 0, 0);
    }

    static byte[] BVarChar(string value)
    {
        return new[] { (byte)value.Length }.Concat(Encoding.Unicode.GetBytes(value)).ToArray();
    }

    static void WriteEnvChange(BinaryWriter writer, byte type, byte[] newValue, byte[] oldValue)
    {
        writer.Write((byte)0xE3);
        writer.Write((ushort)(1 + newValue.Length + oldValue.Length));
        writer.Write(type);
        writer.Write(newValue);
        writer.Write(oldValue);
    }

    static void WriteDone(BinaryWriter writer, byte token, ushort status, ushort command, long rowCount)
    {
        writer.Write(token);
        writer.Write(status);
        writer.Write(command);
        writer.Write(rowCount);
    }

    static void WriteError(BinaryWriter writer, string message)
    {
        Console.Error.WriteLine("error: " + message);
        byte[] server = BVarChar("localhost");
        writer.Write((byte)0xAA);
        writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + server.Length + 1 + 4));
        writer.Write(50000);
        writer.Write((byte)1);
        writer.Write((byte)16);
        writer.Write((ushort)message.Length);
        writer.Write(Encoding.Unicode.GetBytes(message));
        writer.Write(server);
        writer.Write((byte)0);
        writer.Write(1);
    }

    void RunBatch(BinaryWriter writer, byte[] payload)
    {
        int headers = BitConverter.ToInt32(payload, 0);
        string sql = Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        try
        {
            List<ResultSet> results = m_engine.Execute(sql, null, out int recordsAffected);
            foreach (ResultSet result in results)
            {
                WriteResultSet(writer, result);
                WriteDone(writer, 0xFD, 0x0011, 0xC1, result.Rows.Count);
            }
            WriteDone(writer, 0xFD, (ushort)(recordsAffected >= 0 ? 0x0010 : 0), 0, Math.Max(recordsAffected, 0));
        }
        catch (Exception fail)
        {
            WriteError(writer, fail.Message);
            WriteDone(writer, 0xFD, 0x0002, 0, 0);
        }
    }

    void RunRpc(BinaryWriter writer, byte[] payload)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
        reader.BaseStream.Position = BitConverter.ToInt32(payload, 0);
        try
        {
            ushort nameLength = reader.ReadUInt16();
            // A procedure given by ID is recognised only for ID 10, sp_executesql. Other IDs
            // become an empty name and fail as an unknown procedure, while SQL Server accepts its
            // other well-known IDs such as sp_prepexec.
            string procedure = nameLength == 0xFFFF ? (reader.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(reader.ReadBytes(nameLength * 2));
            reader.ReadUInt16();
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            while (reader.BaseStream.Position < payload.Length)
            {
                string name = Encoding.Unicode.GetString(reader.ReadBytes(reader.ReadByte() * 2));
                // The status flags byte is skipped, so output parameters are treated as inputs and
                // no values come back for them, unlike SQL Server.
                reader.ReadByte();
                parameters.Add(new KeyValuePair<string, object>(name, ReadValue(reader)));
            }
            int recordsAffected;
            List<ResultSet> results = procedure == "sp_executesql"
                ? m_engine.Execute((string)parameters[0].Value, parameters.Skip(2).ToList(), out recordsAffected)
                : m_engine.CallProcedure(procedure, parameters, out recordsAffected);
            foreach (ResultSet result in results)
            {
                WriteResultSet(writer, result);
                WriteDone(writer, 0xFF, 0x0011, 0xC1, result.Rows.Count);
            }
            if (recordsAffected >= 0)
                WriteDone(writer, 0xFF, 0x0011, 0, recordsAffected);
            // Ends the call with DONEPROC and no RETURNSTATUS token, so a procedure's return value
            // is never reported, unlike SQL Server.
            WriteDone(writer, 0xFE, 0, 0, 0);
        }
        catch (Exception fail)
        {
            WriteError(writer, fail.Message);
            WriteDone(writer, 0xFE, 0x0002, 0, 0);
        }
    }

    /// <summary>Reads a parameter's TYPE_INFO and value.</summary>
    static object ReadValue(BinaryReader reader)
    {
        byte type = reader.ReadByte();
        switch (type)
        {
            case 0x26: // INTN
            case 0x68: // BITN
            case 0x6D: // FLTN
            case 0x6F: // DATETIMN
            case 0x24: // GUIDN
                reader.ReadByte();
                byte[] value = reader.ReadBytes(reader.ReadByte());
                if (value.Length == 0)
                    return null;
                switch (type)
                {
                    case 0x26: return value.Length == 8 ? BitConverter.ToInt64(value, 0) : value.Length == 4 ? BitConverter.ToInt32(value, 0) : value.Length == 2 ? BitConverter.ToInt16(value, 0) : (long)value[0];
                    case 0x68: return value[0] != 0;
                    case 0x6D: return value.Length == 8 ? BitConverter.ToDouble(value, 0) : BitConverter.ToSingle(value, 0);
                    case 0x24: return new Guid(value).ToString();
                    default:
                        return value.Length == 8
                            ? SqlEpoch.AddDays(BitConverter.ToInt32(value, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(value, 4) / 0.3))
                            : SqlEpoch.AddDays(BitConverter.ToUInt16(value, 0)).AddMinutes(BitConverter.ToUInt16(value, 2));
                }
            case 0xE7: // NVARCHAR
            case 0xEF: // NCHAR
            case 0xA7: // VARCHAR
            case 0xAF: // CHAR
            case 0xA5: // VARBINARY
            case 0xAD: // BINARY
                ushort maxLength = reader.ReadUInt16();
                if (type != 0xA5 && type != 0xAD)
                    reader.ReadBytes(5);
                byte[] bytes = maxLength == 0xFFFF ? ReadPlp(reader) : ReadShortLengthBytes(reader);
                if (bytes == null || type == 0xA5 || type == 0xAD)
                    return bytes;
                return (type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1).GetString(bytes);
            default:
                throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2"));
        }
    }

    static byte[] ReadShortLengthBytes(BinaryReader reader)
    {
        ushort length = reader.ReadUInt16();
        return length == 0xFFFF ? null : reader.ReadBytes(length);
    }

    static byte[] ReadPlp(BinaryReader reader)
    {
        if (reader.ReadUInt64() == ulong.MaxValue)
            return null;
        MemoryStream value = new MemoryStream();
        for (uint chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
            value.Write(reader.ReadBytes((int)chunk));
        return value.ToArray();
    }

    static void WriteResultSet(BinaryWriter writer, ResultSet result)
    {
        writer.Write((byte)0x81);
        writer.Write((ushort)result.Names.Length);
        for (int i = 0; i < result.Names.Length; i++)
        {
            writer.Write(0u);
            writer.Write((ushort)0x0001);
            switch (result.Kinds[i])
            {
                case ColumnKind.Int: writer.Write(new byte[] { 0x26, 4 }); break;
                case ColumnKind.BigInt: writer.Write(new byte[] { 0x26, 8 }); break;
                case ColumnKind.Float: writer.Write(new byte[] { 0x6D, 8 }); break;
                case ColumnKind.Bit: writer.Write(new byte[] { 0x68, 1 }); break;
                case ColumnKind.DateTime: writer.Write(new byte[] { 0x6F, 8 }); break;
                default:
                    writer.Write((byte)0xE7);
                    writer.Write((ushort)8000);
                    writer.Write(Collation);
                    break;
            }
            writer.Write(BVarChar(result.Names[i]));
        }
        foreach (object[] row in result.Rows)
        {
            writer.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++)
                WriteColumnValue(writer, result.Kinds[i], row[i]);
        }
    }

    static void WriteColumnValue(BinaryWriter writer, ColumnKind kind, object value)
    {
        if (value == null)
        {
            if (kind == ColumnKind.NVarChar)
                writer.Write((ushort)0xFFFF);
            else
                writer.Write((byte)0);
            return;
        }
        switch (kind)
        {
            case ColumnKind.Int:
                writer.Write((byte)4);
                writer.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                break;
            case ColumnKind.BigInt:
                writer.Write((byte)8);
                writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                break;
            case ColumnKind.Float:
                writer.Write((byte)8);
                writer.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                break;
            case ColumnKind.Bit:
                writer.Write((byte)1);
                writer.Write((byte)(value is string text ? (text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : (Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0 ? 1 : 0)));
                break;
            case ColumnKind.DateTime:
                DateTime moment = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                writer.Write((byte)8);
                writer.Write((moment.Date - SqlEpoch).Days);
                writer.Write((uint)Math.Round(moment.TimeOfDay.TotalMilliseconds * 0.3));
                break;
            default:
                string s = value is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
                // Text longer than 4000 characters is cut to 4000, whereas SQL Server returns
                // nvarchar(max) values in full.
                s = s.Length > 4000 ? s.Substring(0, 4000) : s;
                writer.Write((ushort)(s.Length * 2));
                writer.Write(Encoding.Unicode.GetBytes(s));
                break;
        }
    }
}
