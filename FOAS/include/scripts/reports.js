/* Report filter pages (reports/*.aspx): build ReportPreview's address from the filters and open
   it. Each page defines reportParams(), its own filters by ReportPreview's parameter names. */

/* A filter's value: a drop-down gives its option text (ReportPreview compares names and the
   select text), any other field its value. */
function rptVal(id) {
    var el = document.getElementById(id);
    if (!el) return '';
    if (el.tagName == 'SELECT') return el.selectedIndex < 0 ? '' : el.options[el.selectedIndex].text;
    return el.value;
}

/* A DatePicker's text box. */
function rptDate(id) { return rptVal(id + '_txtDate'); }

/* The user-defined fields, named by their codes: UDF text boxes and lists carry the code as
   their id, UDF date pickers hold a <code>_txtDate box. */
function rptUdfParams(params) {
    var all = document.getElementsByTagName('*');
    for (var i = 0; i < all.length; i++) {
        var m = /^(UDF\d+)(_txtDate)?$/i.exec(all[i].id || '');
        if (m && (all[i].tagName == 'INPUT' || all[i].tagName == 'SELECT')) params[m[1]] = rptVal(all[i].id);
    }
    return params;
}

function showReport(pageName, toExcel) {
    var sub = document.getElementById('cboSubReg');
    var q = 'ReportType=' + encodeURIComponent(rptVal('cboReportType')) + '&PageName=' + pageName
        + '&SubRegID=' + (sub && sub.selectedIndex >= 0 ? sub.options[sub.selectedIndex].value : '0');
    var params = rptUdfParams(reportParams());
    for (var k in params) q += '&' + k + '=' + encodeURIComponent(params[k]);
    if (toExcel) q += '&toExcel=1';
    var w = window.open('ReportPreview.aspx?' + q, toExcel ? 'foasReportXL' : 'foasReport',
        'width=900,height=600,resizable=yes,scrollbars=yes,menubar=yes,status=no,toolbar=no');
    if (w) w.focus();
    return false;
}

/* Clear: empties the text boxes and puts the lists other than report type and register back
   on their first entry. */
function clearReport() {
    var f = document.forms[0];
    for (var i = 0; i < f.elements.length; i++) {
        var el = f.elements[i];
        if (el.type == 'text') el.value = '';
        else if (el.type == 'checkbox') el.checked = false;
        else if (el.tagName == 'SELECT' && el.id != 'cboReportType' && el.id != 'cboSubReg') el.selectedIndex = 0;
    }
    return false;
}
