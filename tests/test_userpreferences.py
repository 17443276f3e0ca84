# Runs each job of UserPreferences.aspx through the served site (bash site.sh test starts it), as a browser posts it.
from html.parser import HTMLParser
from pathlib import Path

import pytest
import requests

BASE = "http://127.0.0.1:8080/"
ERROR_LOG = Path(__file__).resolve().parent.parent / "src" / "App_Data" / "ErrorLog.txt"
SAVED = "Preference saved successfully."


class Form(HTMLParser):
    """The form's inputs and the select lists' options [value, text, selected] of a served page."""

    def __init__(self, text):
        super().__init__()
        self.inputs, self.selects, self.labels = [], {}, {}
        self.option = self.label = None
        self.feed(text)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        if tag == "input":
            self.inputs.append(a)
        elif tag == "select":
            self.select = self.selects.setdefault(a["name"], [])
        elif tag == "option":
            self.option = [a["value"], "", "selected" in a]
            self.select.append(self.option)
        elif tag == "label":
            self.label = a["for"]
            self.labels[self.label] = ""

    def handle_endtag(self, tag):
        self.option = None if tag == "option" else self.option
        self.label = None if tag == "label" else self.label

    def handle_data(self, data):
        if self.option:
            self.option[1] += data.strip()
        if self.label:
            self.labels[self.label] += data.strip()


class Page:
    def __init__(self, user, query=""):
        self.session, self.url = requests.Session(), BASE + "UserPreferences.aspx" + query
        if user:
            assert self.session.get(BASE + "SignIn.axd", params={"UserId": user}, allow_redirects=False).status_code == 302
        self.load(self.session.get(self.url))

    def load(self, response):
        assert response.status_code == 200
        self.html, self.form = response.text, Form(response.text)

    def post(self, target="", **fields):
        data = {"__EVENTTARGET": target}
        for a in self.form.inputs:
            if a.get("type") == "hidden" or (a.get("type") in ("radio", "checkbox") and "checked" in a):
                data.setdefault(a["name"], a.get("value", "on"))
        for name, options in self.form.selects.items():
            if name not in ("lstUnassignedColumns", "lstAssignedColumns"):
                data[name] = next((o[0] for o in options if o[2]), options[0][0])
        data.update(fields)
        self.load(self.session.post(self.url, data={k: v for k, v in data.items() if v is not None}))
        return self

    def choices(self, name):
        """[value, label, checked] of a radio or check box list."""
        return [[a.get("value", "on"), self.form.labels.get(a["id"]), "checked" in a] for a in self.form.inputs
                if a.get("name", "").split("$")[0] == name]

    def checked(self, name):
        return [c[0] for c in self.choices(name) if c[2]]

    def other(self, name):
        """A choice of the list that is not the checked one."""
        return next(c[0] for c in self.choices(name) if not c[2])

    def columns(self, name):
        return [(o[0], o[1]) for o in self.form.selects[name]]


def log_added(action):
    """What the action adds to the error log."""
    before = ERROR_LOG.read_text() if ERROR_LOG.exists() else ""
    result = action()
    return (ERROR_LOG.read_text() if ERROR_LOG.exists() else "")[len(before):], result


def test_open_page_shows_column_view_of_first_profile():
    log, page = log_added(lambda: Page("U1"))
    assert log == ""
    assert [o[0] for o in page.form.selects["ddlProfile"]] == ["4", "1", "2", "5"]
    assert page.columns("lstAssignedColumns") == [("401", "** Symbol")]
    assert page.columns("lstUnassignedColumns") == [("402", "Net Quantity"), ("403", "MTM")]


@pytest.mark.parametrize("user, reports, products, derivatives, report_products", [
    ("U1", ["4", "1", "2", "5"], ["MARGIN", "DELIVERY", "MTF", "PTST", "MARGIN PLUS"], ["INTRADAY", "CARRYFORWARD", "MARGIN PLUS"],
     ["ALL", "MARGIN/INTRADAY", "DELIVERY/CARRYFORWARD", "MTF", "PTST", "MARGIN PLUS"]),
    ("U2", ["4", "1", "2"], ["MARGIN"], ["CARRYFORWARD"], ["ALL", "MARGIN/INTRADAY", "DELIVERY/CARRYFORWARD"]),
    ("ADMIN", ["4", "1", "2", "5"], ["MARGIN", "DELIVERY"], ["CARRYFORWARD"], ["ALL", "MARGIN/INTRADAY", "DELIVERY/CARRYFORWARD"]),
])
def test_lists_follow_product_bits_and_manager_version(user, reports, products, derivatives, report_products):
    page = Page(user)
    assert [o[0] for o in page.form.selects["ddlProfile"]] == reports
    page.post("lnkProductType")
    assert [c[1] for c in page.choices("rdbProductList")] == products
    assert [c[1] for c in page.choices("rdbProdListDer")] == derivatives
    assert [c[1] for c in page.choices("rdbProductListReports")] == report_products


def test_change_profile_lists_its_columns():
    page = Page("U1").post("ddlProfile", ddlProfile="1")
    assert page.columns("lstAssignedColumns") == [("101", "** Order No"), ("102", "** Symbol")]
    assert [c[0] for c in page.columns("lstUnassignedColumns")] == ["103", "104", "424", "5000"]


def test_saved_columns_come_back_in_order_with_defaults_kept():
    page = Page("U2").post("ddlProfile", ddlProfile="1")
    page.post(btnColumnProfile="Save", hdnDefSelColumns="104|102|101")
    assert "Details saved successfully" in page.html
    page = Page("U2").post("ddlProfile", ddlProfile="1")
    assert page.columns("lstAssignedColumns") == [("104", "Price"), ("102", "** Symbol"), ("101", "** Order No")]
    assert [c[0] for c in page.columns("lstUnassignedColumns")] == ["103", "424", "5000"]
    page.post(btnColumnProfile="Save", hdnDefSelColumns="103")
    assert page.columns("lstAssignedColumns") == [("103", "Quantity"), ("101", "** Order No"), ("102", "** Symbol")]
    assert Page("U2").columns("lstAssignedColumns") == [("401", "** Symbol")]


def saved_choice(user, link, button, lists, *messages):
    """Picks another choice in each list, saves it, and checks that a fresh sign-in shows it checked."""
    page = Page(user).post(link)
    chosen = {name: page.other(name) for name in lists}
    page.post(**{button: "Save"}, **chosen)
    assert all(message in page.html for message in messages)
    page = Page(user).post(link)
    assert {name: page.checked(name) for name in lists} == {name: [value] for name, value in chosen.items()}


def test_save_mail_type():
    saved_choice("U1", "lnkMailPreference", "btnMailPreference", ["rdbMailtypeList"])


def test_save_products():
    saved_choice("U1", "lnkProductType", "btnProduct", ["rdbProductList", "rdbProdListDer", "rdbProductListReports"],
                 "Details saved successfully", "<script language=javascript>ReloadOE();</script>")


def test_save_sor_exchange():
    page = Page("U2").post("lnkSORPreference")
    exchange = page.other("rdbtnlstSOR")
    page.post(btnSOR="Save", rdbtnlstSOR=exchange)
    page.load(page.session.get(page.url))
    assert page.post("lnkSORPreference").checked("rdbtnlstSOR") == [exchange]
    assert Page("U2").post("lnkSORPreference").checked("rdbtnlstSOR") == [exchange]


@pytest.mark.parametrize("link, button, box", [
    ("lnkInfoPreference", "btnSaveInfoPref", "chkInfoDefault"),
    ("lnkOnlineMsgMode", "btnSaveOnlineMsgMode", "chklstOnlineMsgMode"),
])
def test_save_check_box(link, button, box):
    page = Page("U1").post(link)
    name, value, was_checked = next((a["name"], a.get("value", "on"), "checked" in a) for a in page.form.inputs
                                    if a.get("name", "").split("$")[0] == box)
    page.post(**{button: "Save", name: None if was_checked else value})
    assert SAVED in page.html
    assert Page("U1").post(link).checked(box) == ([] if was_checked else [value])


def test_save_banned_scrip_alert():
    saved_choice("U1", "lnkOthers", "btnSaveBannedScripAlert", ["rdBannedScripAlert"], SAVED)


@pytest.mark.parametrize("link, view", [
    ("lnkMailPreference", "rdbMailtypeList"), ("lnkColumnPreference", "lstAssignedColumns"), ("lnkProductType", "rdbProductList"),
    ("lnkSORPreference", "rdbtnlstSOR"), ("lnkInfoPreference", "chkInfoDefault"), ("lnkOthers", "rdBannedScripAlert"),
    ("lnkOnlineMsgMode", "chklstOnlineMsgMode"),
])
def test_links_switch_views(link, view):
    page = Page("U1").post(link)
    views = ["rdbMailtypeList", "lstAssignedColumns", "rdbProductList", "rdbtnlstSOR", "chkInfoDefault", "rdBannedScripAlert", "chklstOnlineMsgMode"]
    assert [v for v in views if 'id="%s' % v in page.html] == [view]


def test_client_id_edits_the_clients_mail_type():
    page = Page("ADMIN", "?ClientID=U2")
    assert "rdbMailtypeList" in page.html and "lnkColumnPreference" not in page.html and "lnkProductType" not in page.html
    mail_type = page.other("rdbMailtypeList")
    page.post(btnMailPreference="Save", rdbMailtypeList=mail_type)
    assert Page("ADMIN", "?ClientID=U2").checked("rdbMailtypeList") == [mail_type]
    assert Page("U2").post("lnkMailPreference").checked("rdbMailtypeList") == [mail_type]


def test_exception_is_logged_with_stack_trace():
    log, _ = log_added(lambda: Page(None))
    assert "UserPreferences.aspx Page_Load: NullReferenceException" in log and "at UserPreferences.Page_Load" in log
