#!/usr/bin/env bash
# Starts a real LDAP server for the authentication and user-import tests: OpenLDAP's slapd (Debian packages slapd, ldap-utils;
# installed here when missing, with the package's own configuration skipped) on 127.0.0.1, with its own configuration and
# database under RENLAZA_LDAP_DIR. Suffix dc=renlaza,dc=test; administrator cn=admin,dc=renlaza,dc=test with password
# RENLAZA_LDAP_PASSWORD (renlaza); users under ou=people, groups under ou=groups: uid=ana (password ana) in cn=soporte.
# Port: RENLAZA_LDAP_PORT (10389). Runs in the background; prints the server's process id; returns once the port accepts connections.
set -euo pipefail
dir="${RENLAZA_LDAP_DIR:-/tmp/renlaza-ldap}"
port="${RENLAZA_LDAP_PORT:-10389}"
password="${RENLAZA_LDAP_PASSWORD:-renlaza}"
if ! command -v slapd >/dev/null || ! command -v ldapsearch >/dev/null; then
  echo "slapd slapd/no_configuration boolean true" | debconf-set-selections
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends slapd ldap-utils >/dev/null
fi
rm -rf "$dir"
mkdir -p "$dir/db"
cat > "$dir/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
modulepath /usr/lib/ldap
moduleload back_mdb
pidfile $dir/slapd.pid
database mdb
suffix "dc=renlaza,dc=test"
rootdn "cn=admin,dc=renlaza,dc=test"
rootpw $password
directory $dir/db
CONF
/usr/sbin/slapadd -f "$dir/slapd.conf" <<LDIF
dn: dc=renlaza,dc=test
objectClass: dcObject
objectClass: organization
dc: renlaza
o: Renlaza

dn: ou=people,dc=renlaza,dc=test
objectClass: organizationalUnit
ou: people

dn: ou=groups,dc=renlaza,dc=test
objectClass: organizationalUnit
ou: groups

dn: uid=ana,ou=people,dc=renlaza,dc=test
objectClass: inetOrgPerson
uid: ana
cn: Ana Torres
sn: Torres
givenName: Ana
mail: ana@renlaza.test
userPassword: ana

dn: cn=soporte,ou=groups,dc=renlaza,dc=test
objectClass: groupOfNames
cn: soporte
member: uid=ana,ou=people,dc=renlaza,dc=test
LDIF
/usr/sbin/slapd -d 0 -f "$dir/slapd.conf" -h "ldap://127.0.0.1:$port/" >"$dir/slapd.log" 2>&1 &
pid=$!
for _ in $(seq 100); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then echo "$pid"; exit 0; fi
  kill -0 "$pid" 2>/dev/null || { cat "$dir/slapd.log" >&2; exit 1; }
  sleep 0.1
done
echo "slapd did not start on 127.0.0.1:$port" >&2
exit 1
