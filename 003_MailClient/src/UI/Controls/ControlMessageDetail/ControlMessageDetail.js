// The reading pane's page functions, called by the program (showAdditionalInfo, reloadMessage...)
// and calling it back through the functions it registers (actionLinkClick, messageExpanded...).
function messageContainer(messageId) { return document.getElementById(messageId); }

function showAdditionalInfo(messageId, name, text) {
	var container = messageContainer(messageId);
	if (!container) return;
	var element = container.querySelector('.' + name);
	if (!element) return;
	if (typeof text !== 'undefined') {
		var content = element.classList.contains('additional_info') ? element.querySelector('.info_content') : element;
		(content || element).textContent = text;
	}
	element.classList.add('shown');
}

function hideAdditionalInfo(messageId, name) {
	var container = messageContainer(messageId);
	var element = container && container.querySelector('.' + name);
	if (element) element.classList.remove('shown');
}

function reloadMessage(messageId) {
	if (typeof needReloadWithScrollToTop !== 'undefined') needReloadWithScrollToTop(messageId);
}

function addAttachment(messageId, attachmentId, name, size) {
	var list = document.getElementById('attachments_' + messageId);
	if (!list) return;
	var item = document.createElement('div');
	item.className = 'attachment';
	item.setAttribute('attachmentID', attachmentId);
	item.textContent = name + ' ' + size;
	list.appendChild(item);
}

function removeAttachment(messageId, attachmentId) {
	var list = document.getElementById('attachments_' + messageId);
	var items = list ? list.querySelectorAll('.attachment') : [];
	for (var i = 0; i < items.length; i++)
		if (items[i].getAttribute('attachmentID') === attachmentId) items[i].parentNode.removeChild(items[i]);
}

function selectAllAttachments(messageId) {
	var list = document.getElementById('attachments_' + messageId);
	var items = list ? list.querySelectorAll('.attachment') : [];
	for (var i = 0; i < items.length; i++) items[i].classList.add('attachment_selected');
}

function resize(force) {
	var bodies = document.querySelectorAll('.mail_body');
	for (var i = 0; i < bodies.length; i++) bodies[i].style.maxWidth = (document.body.clientWidth - 40) + 'px';
}

function restoreOpacity(messageId) {
	var container = messageContainer(messageId);
	if (container) container.style.opacity = 1;
}

function scrollToNextView() {
	var scroll = document.getElementById('scroll_container');
	if (scroll) scroll.scrollTop += scroll.clientHeight * 0.9;
}

function setMyAddressesForFrame(messageId) { }

function applyFrame(frameWindow) { }

document.addEventListener('click', function (e) {
	var link = e.target.closest ? e.target.closest('a') : null;
	if (!link) return;
	var href = link.getAttribute('href') || '';
	if (href.indexOf('info:') !== 0 && href.indexOf('action:') !== 0 && href.indexOf('pgp:') !== 0) return;
	e.preventDefault();
	var container = link.closest('.mail_container');
	if (typeof actionLinkClick !== 'undefined') actionLinkClick(href, container ? container.id : '');
});

document.addEventListener('click', function (e) {
	var header = e.target.closest ? e.target.closest('.mail_container[expanded="no"] .header') : null;
	if (!header) return;
	var container = header.closest('.mail_container');
	container.setAttribute('expanded', 'yes');
	if (typeof messageExpanded !== 'undefined') messageExpanded(container.id);
});
