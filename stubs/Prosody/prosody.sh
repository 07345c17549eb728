#!/usr/bin/env bash
# The chat server of the tests: Debian's prosody (XMPP), installed when missing, run with a config of its
# own on 127.0.0.1 (plain login allowed without TLS, MUC rooms at conference.localhost, message archives
# of users and rooms, file sharing at upload.localhost over plain HTTP) and the users ann, bob and carol (password "secret") of the domain
# localhost, each in the others' roster (one shared group, as a server's admin sets up a team). Prints the client port once the server listens, then stays until it is killed (it stops
# prosody then). Usage: bash stubs/Prosody/prosody.sh > port_file &
set -euo pipefail
if ! command -v prosody > /dev/null; then
  (apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y prosody) > /dev/null 2>&1
fi
free_port() { python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])'; }
dir=$(mktemp -d)
c2s_port=$(free_port)
http_port=$(free_port)
cat > "$dir/prosody.cfg.lua" <<CFG
daemonize = false
run_as_root = true
pidfile = "$dir/prosody.pid"
data_path = "$dir/data"
log = { { levels = { min = "warn" }, to = "file", filename = "$dir/prosody.log" } }
interfaces = { "127.0.0.1" }
c2s_ports = { $c2s_port }
s2s_ports = { }
component_ports = { }
http_ports = { $http_port }
http_interfaces = { "127.0.0.1" }
https_ports = { }
http_default_host = "upload.localhost"
http_external_url = "http://127.0.0.1:$http_port/"
c2s_require_encryption = false
allow_unencrypted_plain_auth = true
authentication = "internal_plain"
modules_enabled = { "roster"; "saslauth"; "disco"; "ping"; "register"; "carbons"; "mam"; "http"; "groups" }
groups_file = "$dir/groups.txt"
modules_disabled = { "s2s"; "tls" }
muc_room_locking = false
default_archive_policy = true
VirtualHost "localhost"
Component "conference.localhost" "muc"
  modules_enabled = { "muc_mam" }
Component "upload.localhost" "http_file_share"
  http_file_share_size_limit = 10485760
CFG
printf '[Team]\nann@localhost\nbob@localhost\ncarol@localhost\n' > "$dir/groups.txt"
mkdir -p "$dir/data"
chmod 755 "$dir"
chown -R prosody:prosody "$dir"
for user in ann bob carol; do
  prosodyctl --config "$dir/prosody.cfg.lua" register "$user" localhost secret < /dev/null > /dev/null
done
prosody --config "$dir/prosody.cfg.lua" < /dev/null > "$dir/stdout.log" 2>&1 &
pid=$!
trap 'kill $pid 2>/dev/null; wait $pid 2>/dev/null; rm -rf "$dir"' EXIT TERM INT
until python3 -c "import socket; socket.create_connection(('127.0.0.1', $c2s_port), 1)" 2> /dev/null; do
  kill -0 $pid || { cat "$dir/stdout.log" "$dir/prosody.log" >&2; exit 1; }
  sleep 0.2
done
echo "$c2s_port"
wait $pid
