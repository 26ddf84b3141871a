#!/usr/bin/env python3
# Stand-in for the map provider's reverse geocoder that AndroidWebSevice.GetAddress asks (appSetting GeocoderUrl).
# Listens on 127.0.0.1 (port: first argument, default 8091) and answers GET/POST .../geocoder/v2/?location=lat,lng
# &output=xml with <GeocoderSearchResponse><status>..</status><result><formatted_address>..</formatted_address>..
# It looks up the nearest place of the small table below (provincial capitals, great-circle distance): within
# MAX_KM it gives that place as the address, farther away a result without an address; a missing or unreadable
# location gives status 2 (bad parameter).
import math
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import urlparse, parse_qs
from xml.sax.saxutils import escape

MAX_KM = 300.0
PLACES = [  # province, city, lat, lng
    ("北京市", "北京市", 39.9042, 116.4074), ("天津市", "天津市", 39.3434, 117.3616),
    ("上海市", "上海市", 31.2304, 121.4737), ("重庆市", "重庆市", 29.5630, 106.5516),
    ("河北省", "石家庄市", 38.0428, 114.5149), ("山西省", "太原市", 37.8706, 112.5489),
    ("辽宁省", "沈阳市", 41.8057, 123.4315), ("吉林省", "长春市", 43.8171, 125.3235),
    ("黑龙江省", "哈尔滨市", 45.8038, 126.5349), ("江苏省", "南京市", 32.0603, 118.7969),
    ("浙江省", "杭州市", 30.2741, 120.1551), ("安徽省", "合肥市", 31.8206, 117.2272),
    ("福建省", "福州市", 26.0745, 119.2965), ("江西省", "南昌市", 28.6820, 115.8579),
    ("山东省", "济南市", 36.6512, 117.1201), ("河南省", "郑州市", 34.7466, 113.6254),
    ("湖北省", "武汉市", 30.5928, 114.3055), ("湖南省", "长沙市", 28.2282, 112.9388),
    ("广东省", "广州市", 23.1291, 113.2644), ("广东省", "深圳市", 22.5431, 114.0579),
    ("海南省", "海口市", 20.0440, 110.1999), ("四川省", "成都市", 30.5728, 104.0668),
    ("贵州省", "贵阳市", 26.6470, 106.6302), ("云南省", "昆明市", 25.0389, 102.7183),
    ("陕西省", "西安市", 34.3416, 108.9398), ("甘肃省", "兰州市", 36.0611, 103.8343),
    ("青海省", "西宁市", 36.6171, 101.7782), ("内蒙古自治区", "呼和浩特市", 40.8426, 111.7492),
    ("广西壮族自治区", "南宁市", 22.8170, 108.3665), ("西藏自治区", "拉萨市", 29.6500, 91.1000),
    ("宁夏回族自治区", "银川市", 38.4872, 106.2309), ("新疆维吾尔自治区", "乌鲁木齐市", 43.8256, 87.6168),
]


def distance_km(lat1, lng1, lat2, lng2):
    p1, p2 = math.radians(lat1), math.radians(lat2)
    dp, dl = p2 - p1, math.radians(lng2 - lng1)
    a = math.sin(dp / 2) ** 2 + math.cos(p1) * math.cos(p2) * math.sin(dl / 2) ** 2
    return 6371.0 * 2 * math.asin(math.sqrt(a))


def reverse(location):
    """location 'lat,lng' -> (status, xml of the result element)"""
    try:
        lat, lng = (float(v) for v in location.split(","))
    except (ValueError, AttributeError):
        return 2, ""
    if not (-90 <= lat <= 90 and -180 <= lng <= 180):
        return 2, ""
    km, prov, city = min((distance_km(lat, lng, la, ln), p, c) for p, c, la, ln in PLACES)
    body = ""
    if km <= MAX_KM:
        body = "<formatted_address>%s%s</formatted_address>" % (escape(prov), escape(city if city != prov else ""))
    return 0, "<result>%s</result>" % body


class Handler(BaseHTTPRequestHandler):
    def answer(self):
        url = urlparse(self.path)
        if not url.path.rstrip("/").endswith("/geocoder/v2"):
            self.send_error(404)
            return
        query = parse_qs(url.query)
        length = int(self.headers.get("Content-Length") or 0)
        if length:
            self.rfile.read(length)  # the caller posts an empty body
        status, result = reverse(query.get("location", [None])[0])
        xml = ('<?xml version="1.0" encoding="UTF-8"?>\n<GeocoderSearchResponse><status>%d</status>%s'
               '</GeocoderSearchResponse>' % (status, result)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(xml)))
        self.end_headers()
        self.wfile.write(xml)

    do_GET = answer
    do_POST = answer


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8091
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()
