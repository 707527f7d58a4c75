#!/usr/bin/env bash
# Starts a real IMAP and POP3 server for the mailbox tests: Dovecot (Debian packages dovecot-imapd, dovecot-pop3d; installed
# here when missing) on 127.0.0.1, plain text without TLS, its own configuration, users and Maildirs under RENLAZA_MAIL_DIR.
# One account RENLAZA_MAIL_USER / RENLAZA_MAIL_PASSWORD (renlaza / renlaza); its inbox is the Maildir $RENLAZA_MAIL_DIR/mail/<user>
# (a message file written into its new/ folder is delivered). Ports: RENLAZA_IMAP_PORT (10143), RENLAZA_POP3_PORT (10110).
# Runs in the background; prints the server's process id; returns once both ports accept connections.
set -euo pipefail
dir="${RENLAZA_MAIL_DIR:-/tmp/renlaza-mail}"
imap="${RENLAZA_IMAP_PORT:-10143}"
pop3="${RENLAZA_POP3_PORT:-10110}"
user="${RENLAZA_MAIL_USER:-renlaza}"
password="${RENLAZA_MAIL_PASSWORD:-renlaza}"
if ! command -v dovecot >/dev/null || [ ! -e /usr/lib/dovecot/imap ] || [ ! -e /usr/lib/dovecot/pop3 ]; then
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends dovecot-imapd dovecot-pop3d >/dev/null
fi
rm -rf "$dir"
mkdir -p "$dir/run" "$dir/mail/$user/new" "$dir/mail/$user/cur" "$dir/mail/$user/tmp"
chown -R nobody:nogroup "$dir/mail"
echo "$user:{PLAIN}$password" > "$dir/users"
cat > "$dir/dovecot.conf" <<CONF
protocols = imap pop3
listen = 127.0.0.1
base_dir = $dir/run
state_dir = $dir/run
log_path = $dir/dovecot.log
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
mail_location = maildir:$dir/mail/%u
pop3_uidl_format = %08Xu%08Xv
passdb {
  driver = passwd-file
  args = scheme=PLAIN $dir/users
}
userdb {
  driver = static
  args = uid=nobody gid=nogroup home=$dir/mail/%u
}
service imap-login {
  inet_listener imap {
    port = $imap
  }
  inet_listener imaps {
    port = 0
  }
}
service pop3-login {
  inet_listener pop3 {
    port = $pop3
  }
  inet_listener pop3s {
    port = 0
  }
}
CONF
/usr/sbin/dovecot -F -c "$dir/dovecot.conf" >"$dir/dovecot.out" 2>&1 &
pid=$!
for _ in $(seq 100); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$imap") 2>/dev/null && (exec 3<>"/dev/tcp/127.0.0.1/$pop3") 2>/dev/null; then echo "$pid"; exit 0; fi
  kill -0 "$pid" 2>/dev/null || { cat "$dir/dovecot.out" "$dir/dovecot.log" >&2 2>/dev/null; exit 1; }
  sleep 0.1
done
echo "Dovecot did not start on 127.0.0.1:$imap/$pop3" >&2
exit 1
