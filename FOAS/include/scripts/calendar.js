/* FOAS date picker: a small popup month grid.
   Calendar.setup({ inputField: id, ifFormat: '%d/%m/%Y %I:%M %P', showsTime: true|false,
                    timeFormat: '12'|'24', button: id })
   Format tokens: %d day, %m month, %Y year, %y 2-digit year, %H hour 00-23, %I hour 01-12,
   %M minute, %p / %P AM or PM (both upper case, as .NET's "tt" writes it; reading ignores case). */
var Calendar = (function () {
    var MONTHS = ['January', 'February', 'March', 'April', 'May', 'June', 'July',
                  'August', 'September', 'October', 'November', 'December'];
    var popup = null, state = null;

    function pad(n) { return (n < 10 ? '0' : '') + n; }

    function format(d, f) {
        var h = d.getHours();
        return f.replace(/%([dmYyHIMpP%])/g, function (m, c) {
            switch (c) {
                case 'd': return pad(d.getDate());
                case 'm': return pad(d.getMonth() + 1);
                case 'Y': return String(d.getFullYear());
                case 'y': return pad(d.getFullYear() % 100);
                case 'H': return pad(h);
                case 'I': return pad(h % 12 || 12);
                case 'M': return pad(d.getMinutes());
                case 'p': case 'P': return h < 12 ? 'AM' : 'PM';
                default: return '%';
            }
        });
    }

    /* reads the numbers of s in the order the format names them; null if s is no date */
    function parse(s, f) {
        var tokens = f.match(/%[dmYyHIM]/g) || [], nums = (s || '').match(/\d+/g);
        if (!nums || nums.length < 3) return null;
        var now = new Date(), day = 1, mon = 0, yr = now.getFullYear(), hr = 0, mi = 0;
        for (var i = 0; i < tokens.length && i < nums.length; i++) {
            var n = parseInt(nums[i], 10);
            switch (tokens[i]) {
                case '%d': day = n; break;
                case '%m': mon = n - 1; break;
                case '%Y': yr = n; break;
                case '%y': yr = 2000 + n; break;
                case '%H': case '%I': hr = n; break;
                case '%M': mi = n; break;
            }
        }
        if (f.indexOf('%I') >= 0) {
            var pm = /p/i.test(s.replace(/[^AaPp]/g, ''));
            if (pm && hr < 12) hr += 12;
            if (!pm && hr == 12) hr = 0;
        }
        var r = new Date(yr, mon, day, hr, mi);
        return isNaN(r.getTime()) ? null : r;
    }

    function close() {
        if (popup && popup.parentNode) popup.parentNode.removeChild(popup);
        popup = null; state = null;
    }

    function options(from, to, sel) {
        var s = '';
        for (var i = from; i <= to; i++)
            s += '<option value="' + i + '"' + (i == sel ? ' selected' : '') + '>' + pad(i) + '</option>';
        return s;
    }

    function render() {
        var d = state.date, y = state.year, m = state.month, today = new Date();
        var first = new Date(y, m, 1).getDay(), days = new Date(y, m + 1, 0).getDate();
        var h = '<table cellspacing="0" cellpadding="0"><tr>' +
            '<td data-a="prev">&lt;</td><td class="title" colspan="5">' + MONTHS[m] + ' ' + y + '</td>' +
            '<td data-a="next">&gt;</td></tr><tr>';
        var wd = ['Su', 'Mo', 'Tu', 'We', 'Th', 'Fr', 'Sa'];
        for (var i = 0; i < 7; i++) h += '<td class="title">' + wd[i] + '</td>';
        h += '</tr><tr>';
        for (i = 0; i < first; i++) h += '<td></td>';
        for (var n = 1; n <= days; n++) {
            var cls = '';
            if (d && d.getFullYear() == y && d.getMonth() == m && d.getDate() == n) cls = 'selected';
            else if (today.getFullYear() == y && today.getMonth() == m && today.getDate() == n) cls = 'today';
            h += '<td data-a="' + n + '"' + (cls ? ' class="' + cls + '"' : '') + '>' + n + '</td>';
            if ((first + n) % 7 == 0 && n < days) h += '</tr><tr>';
        }
        h += '</tr>';
        if (state.opts.showsTime) {
            var t = d || today, hr = t.getHours(), twelve = state.twelve;
            h += '<tr><td colspan="7" class="title">';
            h += '<select data-t="h">' + (twelve ? options(1, 12, hr % 12 || 12) : options(0, 23, hr)) + '</select>:';
            h += '<select data-t="m">' + options(0, 59, t.getMinutes()) + '</select>';
            if (twelve) h += ' <select data-t="ap"><option' + (hr < 12 ? ' selected' : '') + '>AM</option><option' +
                (hr >= 12 ? ' selected' : '') + '>PM</option></select>';
            h += '</td></tr>';
        }
        h += '<tr><td colspan="7" data-a="close">Close</td></tr></table>';
        popup.innerHTML = h;
    }

    function timeValue(name) {
        var sels = popup.getElementsByTagName('select');
        for (var i = 0; i < sels.length; i++)
            if (sels[i].getAttribute('data-t') == name) return sels[i].value;
        return null;
    }

    function pick(day) {
        var hr = 0, mi = 0;
        if (state.opts.showsTime) {
            hr = parseInt(timeValue('h'), 10); mi = parseInt(timeValue('m'), 10);
            if (state.twelve) {
                if (timeValue('ap') == 'PM' && hr < 12) hr += 12;
                if (timeValue('ap') == 'AM' && hr == 12) hr = 0;
            }
        }
        var input = document.getElementById(state.opts.inputField);
        input.value = format(new Date(state.year, state.month, day, hr, mi), state.format);
        close();
        if (input.onchange) input.onchange();
    }

    function onClick(e) {
        e = e || window.event;
        var t = e.target || e.srcElement, a = t.getAttribute ? t.getAttribute('data-a') : null;
        if (!a) return;
        if (a == 'close') { close(); return; }
        if (a == 'prev' || a == 'next') {
            state.month += (a == 'prev') ? -1 : 1;
            if (state.month < 0) { state.month = 11; state.year--; }
            if (state.month > 11) { state.month = 0; state.year++; }
            var sels = popup.getElementsByTagName('select'), kept = [];
            for (var i = 0; i < sels.length; i++) kept.push(sels[i].value);
            render(); /* the time already chosen stays chosen in the other month */
            sels = popup.getElementsByTagName('select');
            for (i = 0; i < sels.length && i < kept.length; i++) sels[i].value = kept[i];
            return;
        }
        pick(parseInt(a, 10));
    }

    function show(opts) {
        var input = document.getElementById(opts.inputField);
        if (!input) return;
        if (popup && state && state.opts === opts) { close(); return; }
        close();
        var f = opts.ifFormat || '%d/%m/%Y';
        var d = parse(input.value, f), base = d || new Date();
        state = { opts: opts, format: f, date: d, year: base.getFullYear(), month: base.getMonth(),
                  twelve: f.indexOf('%I') >= 0 || (f.indexOf('%H') < 0 && opts.timeFormat != '24') };
        popup = document.createElement('div');
        popup.className = 'calendar';
        var r = input.getBoundingClientRect();
        var sx = window.pageXOffset || document.documentElement.scrollLeft;
        var sy = window.pageYOffset || document.documentElement.scrollTop;
        popup.style.left = (r.left + sx) + 'px';
        popup.style.top = (r.bottom + sy + 2) + 'px';
        popup.onclick = onClick;
        document.body.appendChild(popup);
        render();
    }

    function setup(opts) {
        var btn = document.getElementById(opts.button || opts.inputField);
        if (!btn) return;
        btn.onclick = function () { show(opts); return false; };
    }

    return { setup: setup, format: format, parse: parse, close: close };
})();
