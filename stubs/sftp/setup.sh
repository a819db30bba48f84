#!/usr/bin/env bash
# Stand-in for the client routers' SFTP service: Debian's openssh-server with its own sshd on the routers'
# loopback addresses, the routers' account chrooted to /srv/routeros, whose flash/ is reset to the seed files.
# Run as root; idempotent.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
account=mtadmin
password=mt-secret
root=/srv/routeros

if [ ! -x /usr/sbin/sshd ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server >/dev/null
fi
id "$account" >/dev/null 2>&1 || useradd --no-create-home --home-dir / --shell /usr/sbin/nologin "$account"
echo "$account:$password" | chpasswd

mkdir -p "$root"
chown root:root "$root"
chmod 755 "$root"
rm -rf "$root/flash"
cp -r "$here/seed/flash" "$root/flash"
chown -R "$account:" "$root/flash"

ssh-keygen -A >/dev/null
mkdir -p /run/sshd
# stop the sshd of an earlier run (of this or another checkout)
if pkill -f 'sshd -f .*stubs/sftp/sshd_config'; then
  for _ in $(seq 50); do pgrep -f 'sshd -f .*stubs/sftp/sshd_config' >/dev/null || break; sleep 0.1; done
fi
/usr/sbin/sshd -f "$here/sshd_config"
echo "SFTP stand-in: $account@127.0.0.2 and @127.0.0.3, port 22, chroot $root"
