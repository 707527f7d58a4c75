#!/usr/bin/env bash
# Starts a real SMTP server for the mail tests: aiosmtpd (Debian package python3-aiosmtpd) on 127.0.0.1,
# which writes each message it receives as one file into the maildir RENLAZA_SMTP_DIR (its new/ folder).
# Port and folder: RENLAZA_SMTP_PORT (2525) and RENLAZA_SMTP_DIR (/tmp/renlaza-smtp), the same defaults the tests read.
# Runs in the background; prints the server's process id; returns once the port accepts connections.
set -euo pipefail
port="${RENLAZA_SMTP_PORT:-2525}"
dir="${RENLAZA_SMTP_DIR:-/tmp/renlaza-smtp}"
mkdir -p "$dir/tmp" "$dir/new" "$dir/cur"
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$port" -c aiosmtpd.handlers.Mailbox "$dir" >"$dir.log" 2>&1 &
pid=$!
for _ in $(seq 50); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then echo "$pid"; exit 0; fi
  kill -0 "$pid" 2>/dev/null || { cat "$dir.log" >&2; exit 1; }
  sleep 0.1
done
echo "SMTP server did not start on 127.0.0.1:$port" >&2
exit 1
