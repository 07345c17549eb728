// The chat composer's functions (ControlChat calls them).
var sendOnEnter = true;

// Enter sends unless a suggestion list is open in the page.
function canSendOnEnterPress() {
    return sendOnEnter && !document.querySelector('.suggestions:not(.hidden)');
}

// Starts a mention at the caret: '@' typed there opens the member suggestions.
function insertNewMention() {
    document.execCommand('insertText', false, '@');
}

// The composer tells the control its content's height whenever it changes.
new ResizeObserver(function () {
    if (typeof composerHeightChanged === 'function') composerHeightChanged(document.body.scrollHeight);
}).observe(document.body);
