/* FOAS shared client script: the key filters and helpers the server code attaches. */

/* The typed character of a keypress, or null for control keys (backspace, tab, enter,
   arrows, ctrl/alt shortcuts), which every filter lets through. */
function foasKeyChar(e) {
    e = e || window.event;
    if (e.ctrlKey || e.metaKey || e.altKey) return null;
    var c = (e.charCode !== undefined) ? e.charCode : e.keyCode;
    if (!c || c < 32) return null;
    return String.fromCharCode(c);
}

function foasAllow(e, re) {
    var ch = foasKeyChar(e);
    return ch === null || re.test(ch);
}

/* login IDs and codes: letters, digits, _ - . / */
function isAlphaNumeric_code(e) { return foasAllow(e, /[A-Za-z0-9_\-.\/]/); }

/* names: letters, space and . */
function isAlpha(e) { return foasAllow(e, /[A-Za-z .]/); }

/* free text: letters, digits, space and common punctuation, but no quotes or angle brackets */
function isAlphaNumeric_spl(e) { return foasAllow(e, /[A-Za-z0-9 .,\-_\/()&@#:;+!?%*=\[\]]/); }

function isNumeric(e) { return foasAllow(e, /[0-9]/); }

/* digits and one decimal point; value is the box's current text */
function isFloat(e, value) {
    var ch = foasKeyChar(e);
    if (ch === null || /[0-9]/.test(ch)) return true;
    if (ch !== '.') return false;
    if (value === undefined) {
        e = e || window.event;
        var el = e.target || e.srcElement;
        value = el ? el.value : '';
    }
    return String(value).indexOf('.') < 0;
}

function isEmailID(e) { return foasAllow(e, /[A-Za-z0-9@._\-]/); }

function isPhone(e) { return foasAllow(e, /[0-9 +\-()]/); }

function isNumeric_ip(e) { return foasAllow(e, /[0-9.]/); }

function isAlphaNumeric_url(e) { return foasAllow(e, /[A-Za-z0-9:\/.\-_?=&%#~+^]/); }

/* dates and times as the user's format writes them: 05/03/2024 02:30 PM */
function isDate(e) { return foasAllow(e, /[0-9\/: AaPpMm]/); }

/* the signed-in user's profile, in a popup (Header's "Welcome" link, whose onclick does not
   return this false: so the link's href="#" is cancelled here) */
function showUserProfile() {
    var e = window.event;
    if (e && e.preventDefault) e.preventDefault();
    var root = (typeof FOAS_ROOT !== 'undefined') ? FOAS_ROOT : '../';
    var w = window.open(root + 'userProfile.aspx', 'foasUserProfile',
        'width=560,height=460,resizable=yes,scrollbars=yes,status=no,toolbar=no,menubar=no');
    if (w) w.focus();
    return false;
}

/* Help tooltips: FOASCommon.ToolTip puts the text in a "tooltiptext" attribute; show it as
   the element's title once the page has loaded. */
function foasTooltips() {
    var all = document.getElementsByTagName('*');
    for (var i = 0; i < all.length; i++) {
        var t = all[i].getAttribute ? all[i].getAttribute('tooltiptext') : null;
        if (t) all[i].title = all[i].title ? t + ' (' + all[i].title + ')' : t;
    }
}

if (window.addEventListener) window.addEventListener('load', foasTooltips, false);
else if (window.attachEvent) window.attachEvent('onload', foasTooltips);

/* Pickers (Popup*.aspx): put a picked value into a field of the page that opened the popup,
   where that page has the field; tells whether it had. */
function foasSetOpener(id, value) {
    var d = window.opener && !window.opener.closed ? window.opener.document : null;
    var el = d ? d.getElementById(id) : null;
    if (el) el.value = value;
    return el != null;
}
