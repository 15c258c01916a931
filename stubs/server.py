# Stand-in for the DaData (findById) and IFNS directory web services, on 127.0.0.1:18080: it
# answers the records of data.json beside it, in the services' JSON shapes.
import json
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'data.json'), encoding='utf-8') as f:
    DATA = json.load(f)


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body):
        data = json.dumps(body, ensure_ascii=False).encode('utf-8')
        self.send_response(code)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_POST(self):
        head, _, kind = self.path.rpartition('/findById/')
        if not head or kind not in ('bank', 'party'):
            return self.answer(404, {})
        if len(self.headers.get('Authorization', '').split()) != 2:
            return self.answer(401, {'detail': 'token required'})
        query = json.loads(self.rfile.read(int(self.headers.get('Content-Length', 0))))['query']
        found = DATA[kind].get(query)
        self.answer(200, {'suggestions': [found] if found else []})

    def do_GET(self):
        parts = self.path.strip('/').split('/')
        if parts[:3] != ['api', 'json', 'ifns'] or len(parts) != 4:
            return self.answer(404, {})
        found = DATA['ifns'].get(parts[3])
        self.answer(200, {'data': [found] if found else []})


ThreadingHTTPServer(('127.0.0.1', 18080), Handler).serve_forever()
