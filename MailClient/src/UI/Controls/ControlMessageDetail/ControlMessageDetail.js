// The reading pane's page functions, called by the program (showAdditionalInfo, reloadMessage...)
// and calling it back, on the user's actions, through the functions it registers (actionLinkClick,
// messageExpanded...) in the page and in each message's frame (applyFrame).
function messageContainer(messageId) { return document.getElementById(messageId); }

function given(name, win) { return typeof (win || window)[name] === 'function'; }

// The element's rectangle in its page's pixels, as the program reads it.
function elementRect(element) {
	var r = element.getBoundingClientRect();
	return { left: r.left, top: r.top, width: r.width, height: r.height };
}

function containerId(element) {
	var container = element.closest('.mail_container');
	return container ? container.id : '';
}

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

// Each message's frame as high as its document.
function resize(force) {
	var frames = document.querySelectorAll('iframe.mail_body');
	for (var i = 0; i < frames.length; i++) {
		var doc = frames[i].contentDocument;
		if (doc && doc.body) frames[i].style.height = doc.body.scrollHeight + 'px';
	}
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

// The ids of the attachments an action on the element is for: the selected ones when it is among them, else its own.
function attachmentIds(element) {
	var id = element.getAttribute('attachmentID');
	var ids = Array.prototype.map.call(document.querySelectorAll('.attachment_selected'), function (a) { return a.getAttribute('attachmentID'); });
	return ids.indexOf(id) >= 0 ? ids : [id];
}

function selectAttachment(element, add) {
	if (!add) Array.prototype.forEach.call(document.querySelectorAll('.attachment_selected'), function (a) { a.classList.remove('attachment_selected'); });
	element.classList.toggle('attachment_selected', !add || !element.classList.contains('attachment_selected'));
	if (given('selectedAttachmentsChanged'))
		selectedAttachmentsChanged(Array.prototype.map.call(document.querySelectorAll('.attachment_selected'), function (a) { return a.getAttribute('attachmentID'); }).join(';'));
}

// Where an address of a header stands: from, to, cc or bcc.
function addressPlace(link) {
	if (link.closest('.from')) return 'from';
	var list = link.closest('.addresses_to, .addresses_cc, .addresses_bcc');
	return list ? list.className.match(/addresses_(\w+)/)[1] : '';
}

// The header's address menu (an address's oncontextmenu calls it on the address).
function addressContextMenu() {
	var e = window.event, r = elementRect(this);
	if (given('contactContextMenu'))
		contactContextMenu(this.innerText, this.getAttribute('href'), containerId(this), addressPlace(this), e ? e.clientX : r.left, e ? e.clientY : r.top + r.height, this.getAttribute('fulladdress'));
	return false;
}

function pageZoom() { return parseFloat(document.body.style.zoom) || 1; }

// The user's actions in a message's frame (its window), told to the program through the functions it gave the frame.
function applyFrame(frameWindow) {
	var doc = frameWindow.document, frame = frameWindow.frameElement;
	var messageId = frame ? containerId(frame) : '';
	function link(e) { return e.target.closest ? e.target.closest('a[href]') : null; }
	function offset() { return frame ? elementRect(frame) : { left: 0, top: 0, width: 0, height: 0 }; }
	doc.addEventListener('mouseover', function (e) {
		var a = link(e);
		if (a && !a.contains(e.relatedTarget) && given('linkMouseEnter', frameWindow)) frameWindow.linkMouseEnter(elementRect(a), a.href, a.innerText, true, offset());
	});
	doc.addEventListener('mouseout', function (e) {
		var a = link(e);
		if (a && !a.contains(e.relatedTarget) && given('linkMouseLeave', frameWindow)) frameWindow.linkMouseLeave(elementRect(a), a.href, a.innerText, true, offset());
	});
	doc.addEventListener('click', function (e) {
		var a = link(e);
		if (a && /^(info|action|pgp):/i.test(a.getAttribute('href'))) {
			e.preventDefault();
			if (given('actionLinkClick')) actionLinkClick.call({ href: a.getAttribute('href'), messageId: messageId });
		} else if (a) {
			if (given('linkClick', frameWindow)) frameWindow.linkClick(elementRect(a), a.href, a.innerText, true, messageId);
		} else if (e.target.classList.contains('quote_toggle')) {
			var quote = e.target.nextElementSibling;
			quote.toggleAttribute('collapsed');
			resize(true);
			if (given('blockquoteDisplayChanged', frameWindow)) frameWindow.blockquoteDisplayChanged();
		}
	});
	doc.addEventListener('dblclick', function (e) {
		var img = e.target.closest('img');
		if (img && given('imageDoubleClick', frameWindow)) frameWindow.imageDoubleClick.call({ frame: frameWindow.location.href, src: img.getAttribute('src') });
	});
	doc.addEventListener('dragstart', function (e) {
		var img = e.target.closest('img');
		if (img && given('attachmentImageDragStart', frameWindow)) {
			e.preventDefault();
			frameWindow.attachmentImageDragStart(img.getAttribute('src'));
		}
	});
	doc.addEventListener('contextmenu', function (e) {
		if (doc.body.classList.contains('imip') && given('imipContextMenu', frameWindow)) {
			e.preventDefault();
			frameWindow.imipContextMenu(messageId);
		}
	});
	doc.addEventListener('gesturestart', function () { if (given('touchZoomBegin', frameWindow)) frameWindow.touchZoomBegin(); });
	doc.addEventListener('gesturechange', function (e) { if (given('touchZoomChanging', frameWindow)) frameWindow.touchZoomChanging.call({ zoom: pageZoom() * e.scale }); });
	// Quoted text shows collapsed under its toggle.
	Array.prototype.forEach.call(doc.querySelectorAll('body > blockquote'), function (quote) {
		var toggle = doc.createElement('div');
		toggle.className = 'quote_toggle';
		quote.parentNode.insertBefore(toggle, quote);
		quote.setAttribute('collapsed', '');
	});
	// Pictures laid out, and those put in later, once loaded.
	function watch(img, name) { img.addEventListener('load', function () { resize(true); if (given(name, frameWindow)) frameWindow[name](); }); }
	Array.prototype.forEach.call(doc.images, function (img) { watch(img, 'imageResized'); });
	new frameWindow.MutationObserver(function (changes) {
		changes.forEach(function (change) {
			Array.prototype.forEach.call(change.addedNodes, function (node) { if (node.tagName === 'IMG') watch(node, 'insertedImageLoaded'); });
		});
	}).observe(doc.body, { childList: true, subtree: true });
	resize(true);
	if (given('frameStylesApplied', frameWindow)) frameWindow.frameStylesApplied.call({ frame: frameWindow.location.href });
}

// The user's actions in the page.
document.addEventListener('click', function (e) {
	var link = e.target.closest ? e.target.closest('a') : null;
	if (!link) return;
	var href = link.getAttribute('href') || '';
	if (href.indexOf('info:') !== 0 && href.indexOf('action:') !== 0 && href.indexOf('pgp:') !== 0) return;
	e.preventDefault();
	if (typeof actionLinkClick !== 'undefined') actionLinkClick.call({ href: href, messageId: containerId(link) });
});

// A collapsed message's header expands it (its frame loads); an expanded one's, in a conversation, collapses it.
document.addEventListener('click', function (e) {
	var header = e.target.closest ? e.target.closest('.header') : null;
	if (!header || e.target.closest('a, .mail_actions, .header_right')) return;
	var container = header.closest('.mail_container');
	if (container.getAttribute('expanded') === 'no') {
		container.setAttribute('expanded', 'yes');
		var frame = container.querySelector('iframe.mail_body[data-src]');
		if (frame && !frame.getAttribute('src')) frame.setAttribute('src', frame.getAttribute('data-src'));
		if (typeof messageExpanded !== 'undefined') messageExpanded(container.id);
	} else if (document.querySelectorAll('.mail_container').length > 1) {
		container.setAttribute('expanded', 'no');
		if (given('messageCollapsed')) messageCollapsed(container.id);
	}
});

document.addEventListener('click', function (e) {
	var target = e.target;
	var arrow = target.closest('.action_down_arrow');
	if (arrow) {
		var r = elementRect(arrow);
		if (given('actionContextMenu')) actionContextMenu(containerId(arrow), r.left, r.top + r.height);
	} else if (target.closest('.theme_switcher_light, .theme_switcher_dark')) {
		if (given('themeSwitched')) themeSwitched();
	} else if (target.id === 'conversation_switch') {
		if (given('conversationChanged')) conversationChanged();
	} else if (target.closest('.attachment')) {
		selectAttachment(target.closest('.attachment'), e.ctrlKey || e.metaKey);
	}
});

document.addEventListener('dblclick', function (e) {
	var attachment = e.target.closest('.attachment');
	if (attachment && given('attachmentOpen')) attachmentOpen(attachmentIds(attachment).join(';'));
});

document.addEventListener('keydown', function (e) {
	var attachment = e.key === 'Enter' && e.target.closest ? e.target.closest('.attachment') : null;
	if (attachment && given('attachmentOpen')) attachmentOpen(attachmentIds(attachment).join(';'));
});

document.addEventListener('contextmenu', function (e) {
	var attachment = e.target.closest('.attachment');
	if (attachment) {
		e.preventDefault();
		if (!attachment.classList.contains('attachment_selected')) selectAttachment(attachment, false);
		var ids = attachmentIds(attachment), r = elementRect(attachment);
		if (given('attachmentContextMenu')) attachmentContextMenu(ids.join(';'), r.left, r.top, r.width, r.height, ids.length, attachment.classList.contains('cloud_attachment'));
	} else if (e.target.closest('.header') && !e.target.closest('a.mail_address')) {
		e.preventDefault();
		if (given('headerContextMenu')) headerContextMenu(containerId(e.target), e.clientX, e.clientY);
	}
});

document.addEventListener('mouseover', function (e) {
	var attachment = e.target.closest('.attachment');
	if (attachment && !attachment.contains(e.relatedTarget) && given('attachmentMouseEnter')) attachmentMouseEnter.call(attachment, elementRect(attachment));
});

document.addEventListener('mouseout', function (e) {
	var attachment = e.target.closest('.attachment');
	if (attachment && !attachment.contains(e.relatedTarget) && given('attachmentMouseLeave')) attachmentMouseLeave();
});

document.addEventListener('dragstart', function (e) {
	var attachment = e.target.closest('.attachment');
	var header = e.target.closest('.header');
	if (attachment && given('attachmentDragStart')) {
		e.preventDefault();
		attachmentDragStart(attachmentIds(attachment).join(';'));
	} else if (header && given('headerDrag')) {
		e.preventDefault();
		headerDrag.call(header.closest('.mail_container'));
	}
});

document.addEventListener('scroll', function () { if (given('browserScroll')) browserScroll(); }, true);
window.addEventListener('focus', function () { if (given('frameGotFocus')) frameGotFocus(); });
window.addEventListener('blur', function () { if (given('frameLostFocus')) frameLostFocus(); });
document.addEventListener('gesturestart', function () { if (given('touchZoomBegin')) touchZoomBegin(); });
document.addEventListener('gesturechange', function (e) { if (given('touchZoomChanging')) touchZoomChanging.call({ zoom: pageZoom() * e.scale }); });
