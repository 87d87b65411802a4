#!/bin/bash
# Drives the Resend Activation page over HTTP as a browser would, one test a job of shared/JOBS.md.
cd "$(dirname "$0")/.." && ./start.sh >/dev/null || exit 1
U=http://localhost:8080; T=$(mktemp -d); MAIL=/tmp/webadmin-mail.log; LOG=src/ASP-cs/App_Data/ErrorLog.txt; PASS=0; FAIL=0
sql() { PGPASSWORD=webadmin psql -qAth localhost -U webadmin webadmin -c "$1"; }
open() { rm -f $T/j; curl -s -c $T/j -b $T/j $U/EndUser/frmResendActivation.aspx >$T/p; }
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" $T/p; }
post() { curl -s -c $T/j -b $T/j $U/EndUser/frmResendActivation.aspx --data-urlencode __VIEWSTATE="$(field __VIEWSTATE)" --data-urlencode __EVENTVALIDATION="$(field __EVENTVALIDATION)" "$@" >$T/p; }
image() { curl -s -b $T/j -o $T/$1.jpg -w '%{content_type}' $U/JpegImage.aspx; }
code() { image c >/dev/null; tesseract $T/c.jpg stdout --psm 7 -c tessedit_char_whitelist=0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ 2>/dev/null | tr -dc A-Z0-9; }
send() { open; for i in 1 2 3 4 5; do cp $T/p $T/q; K=$(code); post --data-urlencode txtLoginId="$1" --data-urlencode txtEmailId="$2" --data-urlencode txtCode="$K" -d btnSend=Send; has 'does not match' || return 0; done; }
has() { for w; do grep -q -- "$w" $T/p || return 1; done; }
mails() { grep -c 'MESSAGE FOLLOWS' $MAIL; }
lastmail() { awk '/MESSAGE FOLLOWS/ { m = "" } { m = m $0 "\n" } END { printf "%s", m }' $MAIL; }
check() { if eval "$2"; then PASS=$((PASS + 1)); else FAIL=$((FAIL + 1)); echo "FAILED: $1"; fi; }

sql "DELETE FROM users WHERE login_id LIKE 'TEST_'; INSERT INTO users (login_id, email_id, activated) VALUES ('TESTA', 'a@example.com', false), ('TESTB', 'b@example.com', false), ('TESTC', 'c@example.com', true)"
GA=$(sql "SELECT activation_guid FROM users WHERE login_id = 'TESTA'"); GB=$(sql "SELECT activation_guid FROM users WHERE login_id = 'TESTB'")

open
check '1 open' 'has "<title>Resend Activation</title>" "Enterprise Web Admin" txtLoginId txtEmailId "JpegImage.aspx?dt=" imgbtn_RefreshCaptcha txtCode btnSend btnClear && ! has divSuccessMsg && ! has LiveZilla'
C=$(code)
check '2 captcha image' '[ "$(image a)" = image/jpeg ] && [ ${#C} = 6 ]'
post -d imgbtn_RefreshCaptcha.x=5 -d imgbtn_RefreshCaptcha.y=5; image b >/dev/null
check '3 refresh' 'has txtCode && ! cmp -s $T/a.jpg $T/b.jpg'
post -d txtLoginId=WIPEID -d txtEmailId=wipe@example.com -d txtCode=WIPE12 -d btnClear=Clear; image a >/dev/null
check '4 clear' 'has txtLoginId && ! grep -qi "value=\"wipe" $T/p && ! cmp -s $T/a.jpg $T/b.jpg'

n=$(mails); send testa ' a@example.com '
check '5 send A' 'has "activation mail has been sent" && [ $(mails) = $((n + 1)) ] && lastmail | grep -q "To: a@example.com" && lastmail | grep -q "$GA"'
send TESTB b@example.com
check '5 send B' 'has "activation mail has been sent" && lastmail | grep -q "To: b@example.com" && lastmail | grep -q "$GB"'
n=$(mails); cp $T/q $T/p; post -d txtLoginId=TESTB -d txtEmailId=b@example.com -d txtCode=$K -d btnSend=Send
check '5 code used once' 'has "does not match" && [ $(mails) = $n ]'
n=$(mails); send TESTA b@example.com
check '6 unknown pair' 'has "No user is registered" && [ $(mails) = $n ]'
send TESTC c@example.com
check '7 activated' 'has "already activated" && [ $(mails) = $n ]'
open; image a >/dev/null; post -d txtLoginId=TESTA -d txtEmailId=a@example.com -d txtCode=WRONG1 -d btnSend=Send; image b >/dev/null
check '8 wrong code' 'has "does not match" && ! has "value=\"WRONG1" && ! cmp -s $T/a.jpg $T/b.jpg && [ $(mails) = $n ]'
send TESTA a@example
check '9 invalid email' 'has "<li>Please enter a valid Email Id." txtEmailId && [ $(mails) = $n ]'
send '' a@example.com; has divResendActivation && send TESTA '' && has divResendActivation && open && post -d txtLoginId=TESTA -d txtEmailId=a@example.com -d btnSend=Send
check '10 empty field' 'has divResendActivation && [ $(mails) = $n ]'

pkill -f aiosmtpd; l=$(cat $LOG 2>/dev/null | wc -l); send TESTB b@example.com
check '11 error log' 'has divResendActivation && tail -n +$((l + 1)) $LOG | grep -q "GetUserDetails: " && tail -n +$((l + 1)) $LOG | grep -q " at "'
./start.sh >/dev/null
echo "$PASS passed, $FAIL failed"
[ $FAIL = 0 ]
