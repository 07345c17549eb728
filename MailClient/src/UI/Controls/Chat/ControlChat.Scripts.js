// The chat page's functions (ControlChat calls them; the messages it writes call the on* ones and
// the functions ControlChat gives the page).
var keepScroll = false;
var isThreadView = false;
var reactionDiv = document.createElement('div');
var reactingToMessage = undefined;

function callback(name) {
    if (typeof window[name] === 'function') window[name].apply(null, Array.prototype.slice.call(arguments, 1));
}

function init(isThread) {
    isThreadView = !!isThread;
    var container = document.getElementById('messagescontainer');
    if (container) container.innerHTML = '';
    var thread = document.getElementById('threadmessage');
    if (thread) thread.innerHTML = '';
}

function htmlToElements(html) {
    var template = document.createElement('div');
    template.innerHTML = html;
    return Array.prototype.slice.call(template.childNodes);
}

// Adds messages at the end (or, prependBefore, before the ones shown: older pages).
function addMessageHtml(html, prependBefore, isThreadMessage, scrolledToEnd, threadMessageClass, onlyOutgoing) {
    var container = document.getElementById(isThreadMessage ? 'threadmessage' : 'messagescontainer');
    if (!container) return;
    var nodes = htmlToElements(html);
    if (prependBefore) {
        var first = container.firstChild;
        nodes.forEach(function (n) { container.insertBefore(n, first); });
    } else {
        nodes.forEach(function (n) { container.appendChild(n); });
    }
    if (isThreadMessage && threadMessageClass) nodes.forEach(function (n) { if (n.classList) n.classList.add(threadMessageClass); });
    if (!prependBefore && (scrolledToEnd || onlyOutgoing) && !keepScroll) scrollBottom();
    else if (!prependBefore) showElement('bottom_info', true);
}

function updateLoadMore(hasOlder) {
    showElement('showoldermessages', hasOlder);
}

function showElement(id, visible) {
    var el = document.getElementById(id);
    if (el) el.className = visible ? 'visible' : 'hidden';
}

function updateMessage(id, html) {
    var el = document.getElementById(id);
    if (!el) return;
    var nodes = htmlToElements(html);
    nodes.forEach(function (n) { el.parentNode.insertBefore(n, el); });
    el.remove();
}

// Takes the message (its id without the "msg_" of its element) out of the page.
function deleteMessage(id) {
    var el = document.getElementById('msg_' + id);
    if (el) el.remove();
}

function addThreadReply(containerId, html) {
    var container = document.getElementById(containerId);
    if (!container) return;
    htmlToElements(html).forEach(function (n) { container.appendChild(n); });
}

// A thread of more than three replies shows its last two; the others wait behind its link.
function hideReplies() {
    document.querySelectorAll('.replies').forEach(function (container) {
        var replies = container.querySelectorAll('.chat-message');
        for (var i = 0; replies.length > 3 && i < replies.length - 2; i++) replies[i].classList.add('hidden');
    });
}

// Every reply of the thread (its replies' element id) shown, its link hidden.
function showThreadReplies(link, id) {
    var container = document.getElementById(id);
    if (!container) return;
    container.querySelectorAll('.chat-message.hidden').forEach(function (el) { el.classList.remove('hidden'); });
    var expand = link || container.querySelector('.expandThreadReplies');
    if (expand) expand.classList.add('hidden');
}

// The reply box of a thread grows with its text.
function onTextAreaInput(textarea) {
    textarea.style.height = 'auto';
    textarea.style.height = textarea.scrollHeight + 'px';
}

function onTextareaFocusChanged(focused) { callback('textareaFocusChanged', focused); }

// Enter sends the reply (when Enter sends), Shift+Enter makes a new line.
function onTextareaKeyDown(event, textarea, id, sendOnEnter) {
    if (event.key === 'Enter' && sendOnEnter && !event.shiftKey && !event.altKey) {
        event.preventDefault();
        invokeSendHandler(textarea, id);
    }
}

// Sends the reply typed in the thread's box (id: the thread's message).
function invokeSendHandler(element, id) {
    var textarea = document.getElementById('reply_' + id);
    if (!textarea || !textarea.value.trim()) return;
    callback('sendThreadReply', id, textarea.value);
    textarea.value = '';
    onTextAreaInput(textarea);
}

function updateThreadRepliesCount(text) {
    document.querySelectorAll('.threadrepliescount').forEach(function (el) { el.textContent = text; });
}

// Only the first message of a run from one sender keeps its avatar.
function hideAvatars() {
    var previous = null;
    document.querySelectorAll('#messagescontainer .message').forEach(function (el) {
        var sender = el.getAttribute('nickname');
        var avatar = el.querySelector('.avatar');
        if (avatar) avatar.style.visibility = (sender !== null && sender === previous) ? 'hidden' : 'visible';
        previous = sender;
    });
}

// A date separator before the first message of each day.
function updateDates() {
    document.querySelectorAll('.messagesdate').forEach(function (el) { el.remove(); });
    var lastDay = null;
    document.querySelectorAll('#messagescontainer [fulltime]').forEach(function (el) {
        var time = el.getAttribute('fulltime');
        if (!time) return;
        var day = new Date(time).toDateString();
        if (day === lastDay) return;
        lastDay = day;
        var message = el.closest('.message') || el;
        var separator = document.createElement('div');
        separator.className = 'messagesdate';
        separator.innerHTML = '<span class="messagedate">' + new Date(time).toLocaleDateString() + '</span>';
        message.parentNode.insertBefore(separator, message);
    });
}

function getDates() {
    var dates = [];
    document.querySelectorAll('[fulltime]').forEach(function (el) { dates.push(el.getAttribute('fulltime')); });
    return dates;
}

function updateTimeSpans(times) {
    var elements = document.querySelectorAll('[fulltime]');
    for (var i = 0; i < elements.length && i < times.length; i++) {
        var timeText = elements[i].querySelector('.timetext');
        if (timeText) timeText.textContent = times[i].time;
        elements[i].setAttribute('title', times[i].date);
    }
}

function updateLastReadLineVisibility(id, text) {
    removeLastReadLine();
    var el = document.getElementById(id);
    if (!el || !el.nextElementSibling) return;
    var line = document.createElement('div');
    line.id = 'lastreadline';
    line.className = 'lastread';
    line.textContent = text;
    el.parentNode.insertBefore(line, el.nextElementSibling);
}

function removeLastReadLine() {
    var line = document.getElementById('lastreadline');
    if (line) line.remove();
}

function setErrorMessage(id, message) {
    var el = document.getElementById(id);
    if (!el) return;
    el.textContent = message;
    el.className = 'visible';
}

function scrollBottom() {
    window.scrollTo(0, document.body.scrollHeight);
    showElement('bottom_info', false);
}

function addScrollHandler() {
    window.onscroll = function () {
        var atEnd = window.innerHeight + window.scrollY >= document.body.scrollHeight - 2;
        if (atEnd) showElement('bottom_info', false);
        callback('scrollCallback', atEnd, window.scrollY <= 0);
    };
}

function windowResized() {
    if (!keepScroll) scrollBottom();
}

function disableButtons() {
    document.querySelectorAll('.message_menu').forEach(function (el) { el.style.display = 'none'; });
}

function selectMessage(id) {
    document.querySelectorAll('.message.selected').forEach(function (el) { el.classList.remove('selected'); });
    var el = document.getElementById(id);
    if (el) el.classList.add('selected');
}

function getReactionMenuPosition(id, className) {
    var el = document.getElementById(id);
    if (!el) return [0, 0, 0, 0];
    reactingToMessage = id;
    var rect = el.getBoundingClientRect();
    return [rect.top, rect.left, rect.width, rect.height];
}

function updateHoverMenuTheme(upSuffix, downSuffix) {
    document.querySelectorAll('.message_menuicon').forEach(function (el) {
        el.className.split(' ').forEach(function (c) {
            if (/_menuitem(_inverted)?$/.test(c)) {
                el.classList.remove(c);
                el.classList.add(c.replace(/_inverted$/, '') + upSuffix);
            }
        });
    });
}

function hasFileTransfer(id) {
    return document.getElementById('msg_' + id) !== null;
}

function onMessageHover(el) { var menu = el.querySelector('.message_menu'); if (menu) menu.style.display = 'flex'; }
function onMessageLeave(el) { var menu = el.querySelector('.message_menu'); if (menu) menu.style.display = 'none'; }
function onReactionHover(el, messageId, name) { var r = el.getBoundingClientRect(); callback('reactionHover', messageId, name, r.left, r.top, Math.round(r.width), Math.round(r.height)); }
function onReactionLeave(el, messageId) { callback('reactionLeave', messageId); }
function onMenuTooltipShow(el, text) { var r = el.getBoundingClientRect(); callback('menuTooltipShow', text, r.left, r.top, r.width, r.height); }
function onMenuTooltipHide(el) { callback('menuTooltipHide'); }
function onContactHover(el, uin) { var r = el.getBoundingClientRect(); callback('contactHover', uin, r.top, r.left, r.width, r.height); }
function onContactLeave(el) { callback('contactLeave'); }
