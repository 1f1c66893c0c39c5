#!/usr/bin/env python3
"""Stand-in for YouTube's servers: an HTTP proxy on 127.0.0.1 that answers the addresses the program
asks (video info, thumbnails, streams), all from one folder. In the folder, ID.txt holds a video's
title, each ID.QUALITY.EXT file is one of its streams (EXT: mp4, webm, flv, 3gp) and ID.jpg its
thumbnail. Point the program at it with http_proxy=http://127.0.0.1:PORT. It prints its port."""
import argparse
import os
import time
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

TYPES = {'mp4': 'video/mp4; codecs="avc1.42001E, mp4a.40.2"', 'webm': 'video/webm; codecs="vp8.0, vorbis"',
         'flv': 'video/x-flv', '3gp': 'video/3gpp; codecs="mp4v.20.3, mp4a.40.2"'}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        if url.path == '/get_video_info':
            self.video_info(query.get('video_id', [''])[0])
        elif url.path.startswith('/vi/'):  # /vi/ID/default.jpg
            self.send_file(url.path.split('/')[2] + '.jpg', 'image/jpeg', 0)
        elif url.path == '/videoplayback':
            name = query.get('file', [''])[0]
            self.send_file(name, TYPES.get(name.rsplit('.', 1)[-1], 'application/octet-stream'), args.rate)
        else:
            self.send_error(404)

    def video_info(self, video_id):
        title = os.path.join(args.folder, os.path.basename(video_id) + '.txt')
        if not video_id or not os.path.isfile(title):
            answer = {'status': 'fail', 'errorcode': '100', 'reason': 'This video is unavailable.'}
        else:
            streams = []
            for name in sorted(os.listdir(args.folder)):
                parts = name.split('.')
                if len(parts) == 3 and parts[0] == video_id and parts[2] in TYPES:
                    stream_url = 'http://r1.googlevideo.com/videoplayback?' + urllib.parse.urlencode({'file': name})
                    streams.append(urllib.parse.urlencode({'url': stream_url, 'quality': parts[1],
                                                           'type': TYPES[parts[2]]}))
            with open(title, encoding='utf-8') as f:
                answer = {'status': 'ok', 'title': f.read().strip(), 'url_encoded_fmt_stream_map': ','.join(streams)}
        self.send_body('application/x-www-form-urlencoded', urllib.parse.urlencode(answer).encode())

    def send_file(self, name, content_type, rate):
        path = os.path.join(args.folder, os.path.basename(name))
        if not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, 'rb') as f:
            self.send_body(content_type, f.read(), rate)

    def send_body(self, content_type, data, rate=0):
        """Sends data with its length, at rate bytes a second (0: at once)."""
        self.send_response(200)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        chunk = max(1, rate // 10) if rate else len(data)
        try:
            for start in range(0, len(data), chunk):
                self.wfile.write(data[start:start + chunk])
                if rate:
                    time.sleep(0.1)
        except (BrokenPipeError, ConnectionResetError):
            pass  # the program cancelled the download


parser = argparse.ArgumentParser(description=__doc__)
parser.add_argument('--folder', required=True, help='the folder of videos')
parser.add_argument('--port', type=int, default=8080, help='0 picks a free port')
parser.add_argument('--rate', type=int, default=256 * 1024, help='stream bytes a second; 0: no limit')
args = parser.parse_args()
server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
