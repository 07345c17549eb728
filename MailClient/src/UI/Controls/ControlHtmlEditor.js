// The HTML editor's page: the functions the editor calls. A function whose result the editor
// waits for returns it; the page tells the editor of scrolling and of an image selected or left
// through the functions given with RegisterFunctionCallback ('windowScroll', 'imageSelected',
// 'imageUnselected').

function notifyEditor(name) {
    if (typeof (window[name]) === 'function')
        window[name]();
}

// Replaces the word (the selection, or the word at the caret) with the other word.
function replaceWord(word, replacement, keepSelected) {
    var selection = window.getSelection();
    if (!selection.rangeCount)
        return;
    if (selection.toString() !== word && selection.modify) {
        selection.modify('move', 'backward', 'word');
        selection.modify('extend', 'forward', 'word');
    }
    var range = selection.getRangeAt(0);
    range.deleteContents();
    var text = document.createTextNode(replacement);
    range.insertNode(text);
    range = document.createRange();
    if (keepSelected) {
        range.selectNodeContents(text);
    } else {
        range.setStartAfter(text);
        range.collapse(true);
    }
    selection.removeAllRanges();
    selection.addRange(range);
}

// Replaces the word typed after the trigger character (':' for emoji), and the character, with the HTML.
function replaceSuggestion(type, html) {
    var selection = window.getSelection();
    if (type !== 'Colon' || !selection.rangeCount)
        return;
    var range = selection.getRangeAt(0);
    var node = range.startContainer;
    if (node.nodeType !== Node.TEXT_NODE)
        return;
    var start = node.data.lastIndexOf(':', range.startOffset - 1);
    if (start < 0)
        return;
    range.setStart(node, start);
    range.deleteContents();
    document.execCommand('insertHTML', false, html);
}

// Puts the HTML inside the element of the id (a div added at the end of the body when there is none).
function setElementHtml(id, html) {
    var element = document.getElementById(id);
    if (!element) {
        element = document.createElement('div');
        element.id = id;
        document.body.appendChild(element);
    }
    element.innerHTML = html;
}

// The caret's place in the window: "x|y".
function getSelectionCoords() {
    var selection = window.getSelection();
    if (!selection.rangeCount)
        return null;
    var rect = selection.getRangeAt(0).getBoundingClientRect();
    return Math.round(rect.left) + '|' + Math.round(rect.bottom);
}

// The selected image's place and size: [x, y, width, height]; null when no image is selected.
function getSelectedNodeBounds() {
    var image = window.selectedImage;
    if (!image)
        return null;
    var rect = image.getBoundingClientRect();
    return [Math.round(rect.left), Math.round(rect.top), Math.round(rect.width), Math.round(rect.height)];
}

// A click on a placeholder selects it.
function addPlaceholderCallbacks() {
    var placeholders = document.querySelectorAll('span.placeholder');
    for (var i = 0; i < placeholders.length; i++) {
        placeholders[i].onclick = function () {
            var range = document.createRange();
            range.selectNode(this);
            window.getSelection().removeAllRanges();
            window.getSelection().addRange(range);
        };
    }
}

// Selects the next (or previous) placeholder from the caret, going round the document.
function findNextPlaceholder(backwards) {
    var placeholders = Array.prototype.slice.call(document.querySelectorAll('span.placeholder'));
    if (!placeholders.length)
        return;
    var selection = window.getSelection();
    var caret = selection.rangeCount ? selection.getRangeAt(0) : null;
    var found = null;
    if (backwards) {
        placeholders.reverse();
    }
    for (var i = 0; i < placeholders.length && !found; i++) {
        var position = caret ? caret.comparePoint(placeholders[i], 0) : 1;
        if (backwards ? position < 0 : position > 0)
            found = placeholders[i];
    }
    found = found || placeholders[0];
    var range = document.createRange();
    range.selectNode(found);
    selection.removeAllRanges();
    selection.addRange(range);
}

window.addEventListener('scroll', function () { notifyEditor('windowScroll'); });

document.addEventListener('click', function (e) {
    if (e.target && e.target.tagName === 'IMG') {
        window.selectedImage = e.target;
        notifyEditor('imageSelected');
    } else if (window.selectedImage) {
        window.selectedImage = null;
        notifyEditor('imageUnselected');
    }
});
