#!/usr/bin/env bash
# Stand-in for a real signing certificate: makes a self-signed demo certificate, subject
# "CN=FISKAL 1, O=Demo", as a PKCS#12 file in the legacy encryption that Mono reads.
# Usage: stubs/make-demo-cert.sh [file.p12] [password]   (defaults: demo.p12, demo)
set -euo pipefail
out=${1:-demo.p12}
pass=${2:-demo}
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/O=Demo/CN=FISKAL 1" \
    -keyout "$tmp/key.pem" -out "$tmp/cert.pem" 2>/dev/null
openssl pkcs12 -export -legacy -in "$tmp/cert.pem" -inkey "$tmp/key.pem" -out "$out" -passout "pass:$pass"
