#!/bin/bash
# Writes what the installer would leave for the VPN and System Services before their first start: the access tokens and the TLS
# files (a CA, the service's system-service pair for 127.0.0.1, the App Service's local-service client pair) in
# $BRABEZA_DATA_DIR/AccessTokens (the one data folder every part reads, see 028 DiskAreaPaths). Keeps existing files.
set -euo pipefail
dir="${BRABEZA_DATA_DIR:?set BRABEZA_DATA_DIR to the data folder}/AccessTokens"
mkdir -p "$dir" && cd "$dir"
for token in VpnService_AccessToken SysService_AccessToken; do
    [ -s "$token" ] || head -c 32 /dev/urandom | od -An -tx1 | tr -d ' \n' > "$token"
done
if [ ! -s system-service.key ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=BrabeZa Dev CA" \
        -keyout ca.key -out ca.cert 2>/dev/null
    for pair in system-service local-service; do
        openssl req -newkey rsa:2048 -nodes -subj "/CN=$pair" -keyout "$pair.key" -out "$pair.csr" 2>/dev/null
        printf 'subjectAltName=IP:127.0.0.1,DNS:localhost\n' > "$pair.ext"
        openssl x509 -req -in "$pair.csr" -CA ca.cert -CAkey ca.key -CAcreateserial -days 30 \
            -extfile "$pair.ext" -out "$pair.cert" 2>/dev/null
        rm -f "$pair.csr" "$pair.ext"
    done
    cp ca.cert system-service-ca.cert
    cp ca.cert local-service-ca.cert
    rm -f ca.key ca.srl
fi
echo "$dir"
