# Stand-in SMTP server for the mail job, on localhost:2525 (Debian's python3-aiosmtpd): STARTTLS
# required, AUTH accepted only with the password given here, each message saved to a maildir.
# Usage: /usr/bin/python3 smtp.py PASSWORD MAILDIR CERT KEY
import ssl
import sys
import threading

from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

password, maildir, cert, key = sys.argv[1:5]
context = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
context.minimum_version = ssl.TLSVersion.TLSv1
context.set_ciphers('DEFAULT@SECLEVEL=0')
context.load_cert_chain(cert, key)


def authenticate(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=auth_data.password.decode() == password, handled=False)


Controller(Mailbox(maildir), hostname='localhost', port=2525, tls_context=context, require_starttls=True,
           authenticator=authenticate, auth_require_tls=True).start()
threading.Event().wait()
