#!/usr/bin/env python3
"""Stand-in for SQL Server, which cannot run here; not a real SQL Server.

Speaks the part of TDS 7.4 that Mono's System.Data.SqlClient uses for this program (pre-login
without encryption, SQL login, SQL batches, sp_executesql calls, result sets with the key and
base-table metadata that SqlCommandBuilder asks for, row counts, errors) and hands every
statement to a SQLite file, which does the real work. A new file gets database/TinhGiaThanhSP.sql.
Usage: python3 stubs/sqlserver.py PORT DBFILE [USER]   (USER: the login it accepts, default sa)
"""
import datetime, os, re, socketserver, sqlite3, struct, sys, threading

SCHEMA = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'database', 'TinhGiaThanhSP.sql')
EPOCH = datetime.datetime(1900, 1, 1)
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])
TYPE_INFO = {'s': b'\xe7\x40\x1f' + COLLATION, 'i': b'\x26\x04', 'f': b'\x6d\x08', 'd': b'\x6f\x08'}
SET = re.compile(r'\bSET\s+(\w+)\s+(ON|OFF)\s*;?', re.I)
lock = threading.Lock()


def b_varchar(s):
    return bytes([len(s)]) + s.encode('utf-16-le')


def us_varchar(s):
    return struct.pack('<H', len(s)) + s.encode('utf-16-le')


def token(t, body):
    return bytes([t]) + struct.pack('<H', len(body)) + body


def done(t, status, count=0):
    return struct.pack('<BHHQ', t, status, 0, count)


def error(number, klass, message):
    body = struct.pack('<iBB', number, 1, klass) + us_varchar(message) + b_varchar('sqlserver.py') + b_varchar('') + struct.pack('<i', 1)
    return token(0xAA, body)


def kind(decl):
    decl = decl.upper()
    if 'INT' in decl:
        return 'i'
    if 'FLOAT' in decl or 'REAL' in decl:
        return 'f'
    return 'd' if 'DATE' in decl else 's'


def encode(k, v):
    if v is None:
        return b'\xff\xff' if k == 's' else b'\x00'
    if k == 's':
        b = str(v).encode('utf-16-le')
        return struct.pack('<H', len(b)) + b
    if k == 'i':
        return b'\x04' + struct.pack('<i', int(v))
    if k == 'f':
        return b'\x08' + struct.pack('<d', float(v))
    d = datetime.datetime.fromisoformat(v)
    ms = ((d.hour * 60 + d.minute) * 60 + d.second) * 1000 + d.microsecond // 1000
    return b'\x08' + struct.pack('<iI', (d - EPOCH).days, round(ms * 3 / 10))


def date_text(days, ticks):
    d = EPOCH + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))
    return d.strftime('%Y-%m-%d %H:%M:%S.') + '%03d' % (d.microsecond // 1000)


class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        self.pos += n
        return self.data[self.pos - n:self.pos]

    def unpack(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))

    def param(self):
        name = self.take(self.unpack('B')[0] * 2).decode('utf-16-le')
        self.take(1)
        t = self.unpack('B')[0]
        if t == 0xE7:
            self.take(7)
            n = self.unpack('H')[0]
            return name, None if n == 0xFFFF else self.take(n).decode('utf-16-le')
        if t not in (0x26, 0x6D, 0x6F):
            raise ValueError('parameter type 0x%02X is not supported' % t)
        self.take(1)
        raw = self.take(self.unpack('B')[0])
        if not raw:
            return name, None
        if t == 0x26:
            return name, int.from_bytes(raw, 'little', signed=len(raw) > 1)
        if t == 0x6D:
            return name, struct.unpack('<d' if len(raw) == 8 else '<f', raw)[0]
        return name, date_text(*struct.unpack('<iI', raw))


class Session(socketserver.BaseRequestHandler):
    def handle(self):
        self.fmtonly = self.browse = False
        while True:
            kind_, payload = self.receive()
            if kind_ is None:
                return
            if kind_ == 0x12:
                self.send(self.prelogin())
            elif kind_ == 0x10:
                self.send(self.login(payload))
            elif kind_ == 0x06:
                self.send(done(0xFD, 0x20))
            else:
                skip = struct.unpack('<I', payload[:4])[0]
                with lock:
                    self.send(self.batch(payload[skip:].decode('utf-16-le')) if kind_ == 0x01 else self.rpc(Reader(payload, skip)))

    def receive(self):
        payload, kind_ = b'', None
        while True:
            head = self.read(8)
            if head is None:
                return None, None
            kind_, status, length = struct.unpack('>BBH', head[:4])
            payload += self.read(length - 8) or b''
            if status & 0x01:
                return kind_, payload

    def read(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, data):
        for i in range(0, max(len(data), 1), 4088):
            part = data[i:i + 4088]
            last = i + 4088 >= len(data)
            self.request.sendall(struct.pack('>BBHHBB', 0x04, 1 if last else 0, len(part) + 8, 0, 1, 0) + part)

    def prelogin(self):
        options = [(0, bytes([15, 0, 0x07, 0xD0, 0, 0])), (1, b'\x02'), (2, b'\x00'), (4, b'\x00')]
        table, data, offset = b'', b'', len(options) * 5 + 1
        for t, value in options:
            table += struct.pack('>BHH', t, offset + len(data), len(value))
            data += value
        return table + b'\xff' + data

    def login(self, payload):
        def field(at):
            offset, length = struct.unpack('<HH', payload[at:at + 4])
            return payload[offset:offset + length * 2].decode('utf-16-le')
        if field(40) != self.server.user:
            return error(18456, 14, "Login failed for user '%s'." % field(40)) + done(0xFD, 0x02)
        database = field(68) or 'master'
        return (token(0xE3, b'\x01' + b_varchar(database) + b_varchar('master'))
                + token(0xE3, b'\x07\x05' + COLLATION + b'\x00')
                + token(0xE3, b'\x04' + b_varchar('4096') + b_varchar('4096'))
                + token(0xAD, b'\x01\x74\x00\x00\x04' + b_varchar('sqlserver.py') + b'\x0f\x00\x07\xd0')
                + done(0xFD, 0))

    def batch(self, sql):
        out = self.run(sql, {})
        return b''.join(t + done(0xFD, s | (i < len(out) - 1), n) for i, (t, s, n) in enumerate(out))

    def rpc(self, r):
        try:
            if r.unpack('H')[0] != 0xFFFF or r.unpack('H')[0] != 10:
                raise ValueError('only sp_executesql is supported')
            r.take(2)
            params = []
            while r.pos < len(r.data):
                params.append(r.param())
        except (ValueError, struct.error) as e:
            return error(50000, 16, str(e)) + done(0xFE, 0x02)
        # SET options inside sp_executesql last only until it returns, as on SQL Server.
        flags = self.fmtonly, self.browse
        out = self.run(params[0][1], {name.lstrip('@'): value for name, value in params[2:]})
        self.fmtonly, self.browse = flags
        tail = struct.pack('<Bi', 0x79, 0) + done(0xFE, out[-1][1] & 0x02)
        return b''.join(t + done(0xFF, s | 0x01, n) for t, s, n in out) + tail

    def run(self, sql, values):
        """Runs the statements of sql in order, SET FMTONLY / NO_BROWSETABLE included."""
        out, pos = [], 0
        for m in list(SET.finditer(sql)) + [None]:
            part = sql[pos:m.start() if m else len(sql)]
            if part.strip(' \t\r\n;'):
                out.append(self.execute(part, values))
                if out[-1][1] & 0x02:
                    break
            if m:
                pos, option, on = m.end(), m.group(1).upper(), m.group(2).upper() == 'ON'
                if option == 'FMTONLY':
                    self.fmtonly = on
                elif option == 'NO_BROWSETABLE':
                    self.browse = on
                out.append((b'', 0, 0))
        return out or [(b'', 0, 0)]

    def execute(self, sql, values):
        sql = re.sub(r"\bN'", "'", sql.strip(' \t\r\n;'))
        db = self.server.db
        try:
            cur = db.execute(sql, {k: values.get(k) for k in re.findall(r'@(\w+)', sql)})
            if cur.description is None:
                return b'', 0x10, cur.rowcount
            table = re.search(r'\bfrom\s+\[?(\w+)', sql, re.I)
            info = {c[1]: (kind(c[2]), c[5]) for c in db.execute('PRAGMA table_info([%s])' % table.group(1))} if table else {}
            cols = [(c[0],) + info.get(c[0], ('s', 0)) for c in cur.description]
            out = b'\x81' + struct.pack('<H', len(cols))
            for name, k, key in cols:
                out += struct.pack('<IH', 0, 0x09) + TYPE_INFO[k] + b_varchar(name)
            if self.browse and table:
                out += token(0xA4, b'\x01' + us_varchar(table.group(1)))
                out += token(0xA5, b''.join(bytes([i + 1, 1, 0x08 if c[2] else 0]) for i, c in enumerate(cols)))
            rows = [] if self.fmtonly else cur.fetchall()
            for row in rows:
                out += b'\xd1' + b''.join(encode(c[1], v) for c, v in zip(cols, row))
            return out, 0x10, len(rows)
        except sqlite3.Error as e:
            text = str(e)
            number = 2627 if isinstance(e, sqlite3.IntegrityError) else 208 if 'no such table' in text else 102 if 'syntax' in text else 50000
            return error(number, 14 if number == 2627 else 16, text), 0x02, 0


def main():
    port, path = int(sys.argv[1]), sys.argv[2]
    new = not os.path.exists(path)
    db = sqlite3.connect(path, isolation_level=None, check_same_thread=False)
    if new:
        with open(SCHEMA, encoding='utf-8') as f:
            db.executescript(re.sub(r"\bN'", "'", f.read()))
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', port), Session)
    server.db, server.user, server.daemon_threads = db, sys.argv[3] if len(sys.argv) > 3 else 'sa', True
    server.serve_forever()


if __name__ == '__main__':
    main()
