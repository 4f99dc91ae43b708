#!/bin/sh
# Stand-in for a printer: CUPS with Debian's cups-pdf virtual printer "PDF" as the default printer.
# What GalleLin prints lands as a PDF file in the folder given (default /tmp/gallelin-pdf).
# Needs the Debian packages cups and cups-pdf; run as root.
set -e
AUSGABE="${1:-/tmp/gallelin-pdf}"
mkdir -p "$AUSGABE"
chmod 1777 "$AUSGABE"
sed -i -e "s|^#\?Out .*|Out $AUSGABE|" -e "s|^#\?AnonDirName .*|AnonDirName $AUSGABE|" /etc/cups/cups-pdf.conf
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
lpadmin -p PDF -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
lpstat -d
