#!/usr/bin/env bash
# Starts what the tests need: the database (criar-banco.sh) and, unless one already listens on
# localhost:8025, aiosmtpd, which keeps every message it receives in the maildir /tmp/raldenor-mail.
set -euo pipefail
bash "$(dirname "$0")/../DALRepositorio/sql/criar-banco.sh"
if ! (exec 3<>/dev/tcp/localhost/8025) 2>/dev/null; then
    setsid /usr/bin/python3 -m aiosmtpd -n -l localhost:8025 -c aiosmtpd.handlers.Mailbox /tmp/raldenor-mail &>/tmp/aiosmtpd.log &
    until (exec 3<>/dev/tcp/localhost/8025) 2>/dev/null; do sleep 0.2; done
fi
