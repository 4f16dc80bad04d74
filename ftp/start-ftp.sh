#!/bin/bash
# Starts Debian's vsftpd on 127.0.0.1:21 with ftp/vsftpd.conf (run as root).
# Makes the FTP user "melledor" with the test password "melledor-test" and an "upload" folder in its home.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)

id melledor >/dev/null 2>&1 || useradd -m melledor
echo "melledor:melledor-test" | chpasswd
mkdir -p /home/melledor/upload
chown melledor: /home/melledor/upload
mkdir -p /var/run/vsftpd/empty

pkill -x vsftpd || true
sleep 0.5
vsftpd "$here/vsftpd.conf"
