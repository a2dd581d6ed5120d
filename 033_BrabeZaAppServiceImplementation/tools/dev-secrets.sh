#!/bin/bash
# Writes what the installer would leave for the App Service before its first start, next to what the VPN and System
# Services need (029's tools/dev-secrets.sh): the App Service's access token, and the TLS pair its clients (UI, CLI,
# browser helper: "unprivileged") present, with the CA the App Service verifies them by. The App Service's own pair
# (local-service) comes from 029's script. All in $BRABEZA_DATA_DIR/AccessTokens. Keeps existing files.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dir="$("$here/../../029_BrabeZaVpnServiceImplementation/tools/dev-secrets.sh")"
cd "$dir"
[ -s AppService_AccessToken ] || head -c 32 /dev/urandom | od -An -tx1 | tr -d ' \n' > AppService_AccessToken
if [ ! -s unprivileged.key ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=BrabeZa Dev Clients CA" \
        -keyout unprivileged-ca.key -out unprivileged-ca.cert 2>/dev/null
    openssl req -newkey rsa:2048 -nodes -subj "/CN=unprivileged" -keyout unprivileged.key -out unprivileged.csr 2>/dev/null
    openssl x509 -req -in unprivileged.csr -CA unprivileged-ca.cert -CAkey unprivileged-ca.key -CAcreateserial -days 30 \
        -out unprivileged.cert 2>/dev/null
    rm -f unprivileged.csr unprivileged-ca.key unprivileged-ca.srl
fi
echo "$dir"
