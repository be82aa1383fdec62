#!/usr/bin/env bash
# Stand-in for the SMTP server: Python's smtpd DebuggingServer on 127.0.0.1 (port 25 unless given),
# which prints each mail it receives to standard output. Port 25 needs root.
exec python3 -u -W ignore::DeprecationWarning -m smtpd -n -c DebuggingServer "127.0.0.1:${1:-25}"
