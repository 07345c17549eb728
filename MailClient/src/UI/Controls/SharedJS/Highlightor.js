// Marks words of a document: getHighlightor(classNames, caseInsensitive).apply(root, texts, exact)
// wraps every occurrence of the texts in <span class="highlight">; remove() takes the marks away.
function getHighlightor(classNames, caseInsensitive) {
	var doc = document;
	var className = ['highlight'].concat(classNames || []).join(' ');
	function escapeRegExp(text) { return text.replace(/[.*+?^${}()|[\]\\]/g, '\\$&'); }
	function remove() {
		var marks = doc.querySelectorAll('span.highlight');
		for (var i = 0; i < marks.length; i++) {
			var mark = marks[i];
			mark.parentNode.replaceChild(doc.createTextNode(mark.textContent), mark);
		}
		if (doc.body) doc.body.normalize();
	}
	function apply(root, texts, exact) {
		remove();
		texts = (texts || []).filter(function (t) { return t && t.length > 0; });
		if (texts.length === 0) return 0;
		var pattern = texts.map(escapeRegExp).join('|');
		if (exact) pattern = '\\b(?:' + pattern + ')\\b';
		var regex = new RegExp(pattern, caseInsensitive ? 'gi' : 'g');
		var walker = doc.createTreeWalker(root || doc.body, NodeFilter.SHOW_TEXT, null, false);
		var nodes = [];
		while (walker.nextNode()) {
			var parent = walker.currentNode.parentNode;
			if (parent && parent.nodeName !== 'SCRIPT' && parent.nodeName !== 'STYLE') nodes.push(walker.currentNode);
		}
		var count = 0;
		nodes.forEach(function (node) {
			var text = node.nodeValue;
			regex.lastIndex = 0;
			if (!regex.test(text)) return;
			regex.lastIndex = 0;
			var fragment = doc.createDocumentFragment();
			var last = 0, match;
			while ((match = regex.exec(text)) !== null) {
				if (match[0].length === 0) { regex.lastIndex++; continue; }
				fragment.appendChild(doc.createTextNode(text.substring(last, match.index)));
				var span = doc.createElement('span');
				span.className = className;
				span.textContent = match[0];
				fragment.appendChild(span);
				last = match.index + match[0].length;
				count++;
			}
			fragment.appendChild(doc.createTextNode(text.substring(last)));
			node.parentNode.replaceChild(fragment, node);
		});
		return count;
	}
	return { apply: apply, remove: remove };
}
