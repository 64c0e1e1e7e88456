# Sourced by scripts/test.sh and scripts/start.sh: installs what is missing, builds the solution and
# starts the store API stand-in (stubs/StoreApi) on https://localhost:8443 with a certificate made here.
root=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
mkdir -p "$root/run"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v mono-service >/dev/null || need+=(mono-4.0-service)
[ -f /usr/lib/mono/4.5/Mono.Data.Sqlite.dll ] || need+=(libmono-sqlite4.0-cil)
dpkg -s ca-certificates-mono >/dev/null 2>&1 || need+=(ca-certificates-mono)
command -v openssl >/dev/null || need+=(openssl)
command -v sqlite3 >/dev/null || need+=(sqlite3)
command -v curl >/dev/null || need+=(curl)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y "${need[@]}"
fi

dotnet build "$root/EcommerceTray.sln" -nologo -v q

# The stand-in's certificate, trusted through the system store (ca-certificates-mono copies it into Mono's).
if [ ! -f "$root/run/storeapi.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/O=EcommerceTray store API stand-in $(date +%s)/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
    -keyout "$root/run/storeapi.key" -out "$root/run/storeapi.crt" 2>/dev/null
fi
if ! cmp -s "$root/run/storeapi.crt" /usr/local/share/ca-certificates/ecommercetray-storeapi.crt; then
  cp "$root/run/storeapi.crt" /usr/local/share/ca-certificates/ecommercetray-storeapi.crt
  update-ca-certificates >/dev/null
fi

Kestrel__Certificates__Default__Path="$root/run/storeapi.crt" Kestrel__Certificates__Default__KeyPath="$root/run/storeapi.key" \
  dotnet "$root/stubs/StoreApi/bin/Debug/net10.0/StoreApi.dll" --urls https://127.0.0.1:8443 >"$root/run/storeapi.log" 2>&1 &
storeapi=$!
trap 'kill $storeapi 2>/dev/null || true' EXIT
for _ in $(seq 60); do
  curl -s -o /dev/null --cacert "$root/run/storeapi.crt" https://localhost:8443/web_api/auth && break
  sleep 1
done
