// Emoji in the chat's messages: a message made of emoji only shows them large.
function markEmojiOnlyMessages() {
    var emojiOnly = /^(?:\p{Extended_Pictographic}|\u200d|\ufe0f|\s)+$/u;
    document.querySelectorAll('.messagetext').forEach(function (el) {
        el.classList.toggle('emojionly', emojiOnly.test(el.textContent));
    });
}
markEmojiOnlyMessages();
