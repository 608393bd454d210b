// Formsy's browser tests: FormsyExample.Web (started by ./formsy.sh) in Debian's headless
// Chromium, through its embedded scripts.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { chromium } = require('playwright-core');

const base = 'http://127.0.0.1:8008/';
const png = Buffer.from('iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==', 'base64');
let browser;

before(async () => {
    browser = await chromium.launch({
        executablePath: '/usr/bin/chromium',
        args: ['--no-sandbox', '--disable-gpu', '--disable-quic', '--no-first-run', '--disable-background-networking',
            '--disable-component-update', '--disable-sync']
    });
});

after(() => browser.close());

async function open(path) {
    const page = await browser.newPage();
    page.errors = [];
    page.on('pageerror', error => page.errors.push(error.message));
    await page.goto(base + path);
    return page;
}

test('the form loads with no script error, Clear empties a file and an empty required check box stops the submit', async () => {
    const page = await open('Default.aspx');
    assert.strictEqual(await page.getAttribute('#textboxbirthday', 'type'), 'date');

    await page.setInputFiles('#fileuploadphoto', { name: 'me.png', mimeType: 'image/png', buffer: png });
    await page.click('#buttonfileuploadphoto');
    assert.strictEqual(await page.$eval('#fileuploadphoto', input => input.files.length), 0);

    await page.fill('#textboxname', 'Obvevia');
    await page.fill('#textboxemail', 'ann@example.com');
    await page.setInputFiles('#fileuploadphoto', { name: 'me.png', mimeType: 'image/png', buffer: png });
    await page.click('#buttonsubmit');
    await page.waitForTimeout(1000);
    assert.strictEqual(page.url(), base + 'Default.aspx');
    assert.ok(await page.isVisible('#customvalidatorterms'));

    await page.check('#checkboxterms');
    await Promise.all([page.waitForURL(base + 'Success.aspx'), page.click('#buttonsubmit')]);
    assert.deepStrictEqual(page.errors, []);
});

test('Admin edits a value in place and deletes an entry', async () => {
    const page = await open('Admin.aspx');
    const cell = page.locator('.column.comments .editable').first();
    const value = 'edited in the browser ' + Date.now();
    await cell.click();
    await cell.locator('textarea').fill(value);
    await Promise.all([page.waitForResponse(r => r.request().method() === 'POST'), cell.locator('.accept').click()]);
    await page.waitForFunction(v => document.body.innerText.includes(v), value);
    assert.ok(!(await cell.locator('.editpanel').isVisible()));
    await page.reload();
    assert.ok((await page.content()).includes('>' + value + '</div>'));

    const id = await page.locator('.column.id .value').first().innerText();
    await Promise.all([page.waitForResponse(r => r.request().method() === 'POST'), page.locator('.delete').first().click()]);
    await page.waitForFunction(v => ![...document.querySelectorAll('.column.id .value')].some(e => e.innerText === v), id);
    await page.reload();
    assert.ok(![...await page.locator('.column.id .value').allInnerTexts()].includes(id));
    assert.deepStrictEqual(page.errors, []);
});

test('CSVDownload refuses an empty date and sends nothing', async () => {
    const page = await open('CSVDownload.aspx');
    let downloads = 0;
    page.on('download', () => downloads++);
    await page.click('#buttonsubmit');
    await page.waitForTimeout(1000);
    assert.ok(await page.isVisible('#requiredfieldvalidatorfrom'));
    assert.strictEqual(downloads, 0);
    assert.deepStrictEqual(page.errors, []);
});
