// Client-side helpers the pages' startup scripts call. They keep the localised messages that
// the client-side date and length checks show.
var AlertMessages = {};

function SetAlertMessages(enterDate, enterToDate) {
    AlertMessages.EnterDate = enterDate;
    AlertMessages.EnterToDate = enterToDate;
}

function SetAlertCheckDate() {
    var names = ["ValidMonthDate", "ValidDateMonth", "InvalidYear", "InvalidMonth", "InvalidDate",
        "IncorrectFormat", "EnterTime", "InvalidHours", "InvalidMinutes", "InvalidTimeFormat",
        "ValidDateTime", "ValidDateTimeMMDDYYHHMM", "ValidDateTimeMMDDYYHHMMTT", "ValidDateTime2",
        "InvalidHours2", "InvalidMinutes2"];
    for (var i = 0; i < names.length; i++) {
        AlertMessages[names[i]] = arguments[i];
    }
}

function MaxLengthh(maximumLength) {
    AlertMessages.MaximumLength = maximumLength;
}

// Copies the filters a report window saved (hdnFilters of the page that opened it) into this
// page's hdnReportFilters.
function GethiddenValue() {
    var source = window.opener ? window.opener.document : window.top.parent.document;
    var from = source.getElementById('ctl00_BodyContentPH_hdnFilters');
    var to = document.getElementById('ctl00_BodyContentPH_hdnReportFilters');
    if (from && to) {
        to.value = from.value;
    }
}

// The date-filter radio buttons of the report pages: fills the page's txtFromDate and txtToDate
// for the period ('PreviousWeek', 'ThisWeek', 'PreviousMonth', 'ThisMonth'), written in the
// format that Hidden1 holds (the session's IDateFormat, e.g. DD/MM/YYYY). Weeks start on Monday;
// the current week and month end today.
function SetDateFilter(period) {
    var today = new Date();
    today = new Date(today.getFullYear(), today.getMonth(), today.getDate());
    var sinceMonday = (today.getDay() + 6) % 7;
    var from, to;
    if (period == 'ThisWeek') {
        from = new Date(today.getFullYear(), today.getMonth(), today.getDate() - sinceMonday);
        to = today;
    } else if (period == 'PreviousWeek') {
        from = new Date(today.getFullYear(), today.getMonth(), today.getDate() - sinceMonday - 7);
        to = new Date(today.getFullYear(), today.getMonth(), today.getDate() - sinceMonday - 1);
    } else if (period == 'ThisMonth') {
        from = new Date(today.getFullYear(), today.getMonth(), 1);
        to = today;
    } else if (period == 'PreviousMonth') {
        from = new Date(today.getFullYear(), today.getMonth() - 1, 1);
        to = new Date(today.getFullYear(), today.getMonth(), 0);
    } else {
        return;
    }
    var format = document.getElementById('ctl00_BodyContentPH_Hidden1').value;
    document.getElementById('ctl00_BodyContentPH_txtFromDate').value = FormatDate(from, format);
    document.getElementById('ctl00_BodyContentPH_txtToDate').value = FormatDate(to, format);
}

// The date written in a DD / MM / YYYY format.
function FormatDate(date, format) {
    var dd = ('0' + date.getDate()).slice(-2);
    var mm = ('0' + (date.getMonth() + 1)).slice(-2);
    return format.toUpperCase().replace('DD', dd).replace('MM', mm).replace('YYYY', date.getFullYear());
}
