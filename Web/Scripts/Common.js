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
