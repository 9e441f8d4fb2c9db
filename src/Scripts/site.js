// Posts each form marked data-ajax and shows the JSON answer: its Msg, then follows a returned URL.
document.addEventListener('submit', function (e) {
    var form = e.target;
    if (!form.hasAttribute('data-ajax')) return;
    e.preventDefault();
    fetch(form.action, { method: 'POST', body: new FormData(form), credentials: 'same-origin' })
        .then(function (r) { return r.json(); })
        .then(function (d) {
            var out = form.querySelector('.result') || form.appendChild(document.createElement('p'));
            out.className = 'result';
            out.textContent = d.Msg !== undefined ? d.Msg : JSON.stringify(d);
            var url = d.Url || d.url || (typeof d.DataObj === 'string' && d.DataObj.charAt(0) === '/' ? d.DataObj : null);
            if (url) location.href = url;
        });
});
