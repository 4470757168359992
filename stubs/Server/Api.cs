// Replaces the backend's web API: one endpoint per ModelInfo/ModelManager call (POST or GET, form or query fields),
// each answer computed from the data set and the request; /files/<path> serves art, assets, uploads and QR codes.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using QRCoder;
using static Store;

class Api
{
	class Req
	{
		public readonly Dictionary<string, string> P = new();
		public readonly Dictionary<string, byte[]> Bin = new();
		public JsonObject User;
		public string Base;
		public string this[string k] => P.TryGetValue(k, out var v) ? v : "";
	}

	static readonly JsonSerializerOptions _json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly Dictionary<(int, int), byte[]> _blank = new();
	readonly Store _db;
	readonly Dictionary<string, Func<Req, JsonObject>> _calls;

	public Api(Store db)
	{
		_db = db;
		_calls = new()
		{
			["Login"] = Login,
			["Logout"] = r => { _db.Sessions.Remove(r["token"]); return Ok(); },
			["GetStoreInfo"] = r => { var s = _db.Find("stores", r.User == null ? "1" : S(r.User, "store_id")); return Ok(With(s, "qr_image", $"qr/store/{S(s, "id")}.png")); },
			["GetOfficialInfo"] = r => Ok(Copy(_db["official"].First())),
			["GetOfficialResourcePath"] = r => Ok(Copy(_db["official"].First())),
			["GetGoodsCategory"] = r => List(_db["categories"].Where(c => S(c, "parent_id") == (r["parent_id"] == "" ? "0" : r["parent_id"])).OrderBy(c => N(c, "sort"))
				.Select(c => With(c, "has_child", _db["categories"].Any(x => S(x, "parent_id") == S(c, "id")) ? "1" : "0"))),
			["GetGoodsList"] = r => List(Page(r, _db["goods"].Where(g => (r["category_id"] is "" or "0" || InCategory(S(g, "category_id"), r["category_id"]))
				&& S(g, "name").Contains(r["search"]) && (r["ids"] == "" || Ids(r["ids"]).Contains(S(g, "id")))).OrderBy(g => N(g, "sort"))).Select(Good)),
			["GetGoodsFavourite"] = r => NeedLogin(r) ?? Favourites(r),
			["AddGoodsFavourite"] = r => NeedLogin(r) ?? (_db.Find("goods", r["goods_id"]) == null ? Err("该产品不存在") : SetFavourites(r, Ids(S(r.User, "favourites")).Append(r["goods_id"]).Distinct())),
			["DeleteGoodsFavourite"] = r => NeedLogin(r) ?? SetFavourites(r, Ids(S(r.User, "favourites")).Where(i => i != r["goods_id"])),
			["AnalysisProduct"] = AnalysisProduct,
			["GetPavingCategoryByGoodUse"] = r => List(_db["paving_categories"].Where(c => Ids(S(c, "goods_use")).Contains(r["goods_use"]))),
			["GetPavingTypeByProductType"] = r => List(_db["paving_types"].Where(p => S(p, "category_id") == r["category_id"])),
			["GetProductTypeList"] = r => List(_db["product_types"]),
			["GetSeamColorList"] = r => List(_db["seam_colors"]),
			["GetRoomType"] = r => List(_db["room_types"]),
			["GetSceneStyle"] = r => List(_db["styles"]),
			["GetRoomAccessory"] = r => List(_db["accessories"]),
			["GetHouseType"] = r => List(_db["house_types"]),
			["GetHouseCityList"] = r => List(_db["cities"]),
			["GetHouseEstateListByCity"] = r => r["city_id"] is "" or "0" ? Err("请先选择城市") : List(_db["estates"].Where(e => S(e, "city_id") == r["city_id"]).OrderBy(e => N(e, "order"))),
			["GetRoomSceneList"] = r => List(Page(r, Sort(_db["rooms"].Where(o => Is(o, "id", r["id"]) && Is(o, "code", r["code"]) && Is(o, "type_id", r["space_id"])
				&& Is(o, "style_id", r["style_id"]) && Is(o, "house_id", r["house_id"]) && Ids(r["area_ids"]).All(a => a == "0" || Ids(S(o, "accessory_ids")).Contains(a))
				&& (r["recommend"] != "1" || S(o, "recommend") == "1") && S(o, "name").Contains(r["search"])), int.TryParse(r["sort"], out var s) ? s - 1 : 0))),
			["GetHouseSceneList"] = r => List(Page(r, Sort(_db["houses"].Where(o => Is(o, "id", r["id"]) && Is(o, "type_id", r["type_id"]) && Is(o, "style_id", r["style_id"])
				&& Is(o, "city_id", r["city_id"]) && Is(o, "estate_id", r["estate_id"]) && S(o, "name").Contains(r["search"])), int.TryParse(r["sort"], out var s) ? s : 0))),
			["GetHotSpotListByRoomId"] = r => List(_db["hotspots"].Where(h => S(h, "room_id") == r["room_id"])),
			["GetNavigationRoom"] = r => _db.Find("rooms", S(_db.Find("hotspots", r["id"]), "target_room_id")) is JsonObject room ? Ok(new() { ["item"] = room.DeepClone() }) : Err("该场景数据未加载到"),
			["GetPaveSchemeList"] = r => NeedLogin(r) ?? List(Mine("schemes", r).Where(s => S(s, "room_id") == r["room_id"]).OrderBy(s => N(s, "id"))),
			["GetPaveSchemeCount"] = r => NeedLogin(r) ?? Ok(new() { ["number"] = S(r.User, "scheme_quota") }),
			["AddPaveScheme"] = r => NeedLogin(r) ?? AddPaveScheme(r),
			["GetPanoramaList"] = r => NeedLogin(r) ?? Panoramas(r),
			["GetPanoramaCount"] = r => NeedLogin(r) ?? Ok(new() { ["count"] = Mine("panoramas", r).Count().ToString(), ["remainder"] = Math.Max(0, N(r.User, "pano_quota") - Mine("panoramas", r).Count()).ToString() }),
			["DeletePanorama"] = r => NeedLogin(r) ?? (Mine("panoramas", r).FirstOrDefault(p => S(p, "id") == r["id"]) is JsonObject p && _db.Table("panoramas").Remove(p) ? Panoramas(r) : Err("该全景不存在或已删除")),
			["UploadPanorama"] = r => NeedLogin(r) ?? UploadPanorama(r),
			["GetSceneUseCount"] = r => _db.Find("panoramas", r["id"]) is JsonObject p ? Ok(new() { ["count"] = S(p, "views") }) : Err("该全景不存在或已删除"),
		};
	}

	public async Task<IResult> Handle(HttpContext c, string name)
	{
		if (!_calls.TryGetValue(name, out var call)) return Results.NotFound();
		var r = new Req { Base = $"{c.Request.Scheme}://{c.Request.Host}" };
		foreach (var q in c.Request.Query) r.P[q.Key] = q.Value;
		if (c.Request.HasFormContentType)
		{
			var form = await c.Request.ReadFormAsync();
			foreach (var f in form) r.P[f.Key] = f.Value;
			foreach (var f in form.Files) { var m = new MemoryStream(); await f.CopyToAsync(m); r.Bin[f.Name] = m.ToArray(); }
		}
		JsonObject res;
		lock (_db) { _db.Sessions.TryGetValue(r["token"], out r.User); res = call(r); }
		return Results.Text(res.ToJsonString(_json), "application/json; charset=utf-8");
	}

	public IResult File(HttpContext c, string path)
	{
		lock (_db)
		{
			if (_db.Uploads.TryGetValue(path, out var up)) return Results.Bytes(up, "image/png");
			var q = path.Split('/');
			if (q.Length == 3 && q[0] == "qr" && _db.Find(q[1] == "pano" ? "panoramas" : "stores", Path.GetFileNameWithoutExtension(q[2])) != null)
				return Results.Bytes(new PngByteQRCode(new QRCodeGenerator().CreateQrCode($"{c.Request.Scheme}://{c.Request.Host}/{q[1]}/{Path.GetFileNameWithoutExtension(q[2])}",
					QRCodeGenerator.ECCLevel.M)).GetGraphic(8, new byte[] { 0, 0, 0 }, new byte[] { 255, 255, 255 }), "image/png"); // coloured: the player reads no 1-bit grey PNG
		}
		var file = Path.GetFullPath(Path.Combine(_db.Dir, "files", path));
		if (file.StartsWith(Path.GetFullPath(_db.Dir)) && System.IO.File.Exists(file)) return Results.File(file, "application/octet-stream");
		if (!path.EndsWith(".png") && !path.EndsWith(".jpg")) return Results.NotFound();
		int n = int.TryParse(c.Request.Query["size"], out var s) && s > 0 ? Math.Min(s, 2048) : 256;
		return Results.Bytes(Blank(n, n), "image/png");
	}

	// A grey placeholder PNG, made once a size; RGBA, as the player misreads BigGustave's own palette PNGs of odd widths.
	static byte[] Blank(int w, int h)
	{
		lock (_blank)
		{
			if (_blank.TryGetValue((w, h), out var png)) return png;
			var b = BigGustave.PngBuilder.Create(w, h, true);
			for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) b.SetPixel(0xE0, 0xE0, 0xE0, x, y);
			return _blank[(w, h)] = b.Save();
		}
	}

	JsonObject Login(Req r)
	{
		var u = _db["users"].FirstOrDefault(o => S(o, "username") == r["username"] && S(o, "password") == r["password"]);
		if (u == null) return Err(r["username"] == "" ? "请输入用户名" : "用户名或密码错误");
		var token = Guid.NewGuid().ToString("N");
		_db.Sessions[token] = u;
		return Ok(new() { ["token"] = token, ["account_type"] = S(u, "account_type"), ["name"] = S(u, "name") });
	}

	JsonObject AnalysisProduct(Req r)
	{
		if (_db.Find("goods", r["goods_id"]) == null) return Err("该产品不存在");
		_db.Uses[r["goods_id"]] = _db.Uses.GetValueOrDefault(r["goods_id"]) + 1;
		return Ok(new() { ["count"] = _db.Uses[r["goods_id"]].ToString() });
	}

	JsonObject AddPaveScheme(Req r)
	{
		if (S(r.User, "account_type") != "0") return Err("只有主账号才能保存方案哦~");
		var s = r["id"] == "" ? null : Mine("schemes", r).FirstOrDefault(o => S(o, "id") == r["id"]);
		if (s == null)
		{
			if (_db.Find("rooms", r["room_id"]) == null) return Err("该场景不存在");
			if (Mine("schemes", r).Count(o => S(o, "room_id") == r["room_id"]) >= N(r.User, "scheme_quota")) return Err("方案仓位已满，请覆盖已有方案");
			s = new JsonObject { ["id"] = _db.NextId("schemes"), ["user_id"] = S(r.User, "id"), ["room_id"] = r["room_id"], ["thumbnail"] = "" };
			_db.Table("schemes").Add(s);
		}
		s["name"] = r["name"];
		s["content"] = r["content"];
		if (r.Bin.TryGetValue("thumbnail", out var png)) _db.Uploads[(string)(s["thumbnail"] = $"uploads/schemes/{S(s, "id")}_{_db.Uploads.Count}.png")] = png;
		else if (S(s, "thumbnail") == "") s["thumbnail"] = $"images/schemes/{S(s, "id")}.png";
		return Ok(new() { ["dictItem"] = new JsonObject { ["item"] = s.DeepClone() } });
	}

	JsonObject UploadPanorama(Req r)
	{
		if (Mine("panoramas", r).Count() >= N(r.User, "pano_quota")) return Err("您的全景仓位已满");
		string id = _db.NextId("panoramas"), time = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), _db["panoramas"].Select(p => (long)N(p, "creation_time")).DefaultIfEmpty(0).Max() + 1).ToString();
		var p = new JsonObject { ["id"] = id, ["user_id"] = S(r.User, "id"), ["name"] = r["name"], ["clicks"] = "0", ["views"] = "0", ["creation_time"] = time, ["goods_ids"] = r["goods_ids"],
			["picture"] = $"uploads/panoramas/{id}.png", ["asset"] = $"uploads/panoramas/{id}_pano.png" };
		_db.Uploads[S(p, "picture")] = r.Bin.GetValueOrDefault("picture") ?? Blank(256, 256);
		_db.Uploads[S(p, "asset")] = r.Bin.GetValueOrDefault("asset") ?? _db.Uploads[S(p, "picture")];
		_db.Table("panoramas").Add(p);
		return Ok(new() { ["item"] = Panorama(p, r) });
	}

	JsonObject Panoramas(Req r) => List(Page(r, Mine("panoramas", r).Where(p => S(p, "name").Contains(r["search"])).OrderByDescending(p => N(p, "creation_time"))).Select(p => Panorama(p, r)));
	JsonObject Panorama(JsonObject p, Req r) => With(With(p, "url", $"{r.Base}/pano/{S(p, "id")}"), "qr_image", $"qr/pano/{S(p, "id")}.png");
	JsonObject Favourites(Req r) => List(Ids(S(r.User, "favourites")).Select(id => _db.Find("goods", id)).Where(g => g != null).Select(Good));
	JsonObject SetFavourites(Req r, IEnumerable<string> ids) { r.User["favourites"] = string.Join(",", ids); return Favourites(r); }
	JsonObject Good(JsonObject g) => With(With(g, "goods_use_name", S(_db.Find("goods_uses", S(g, "goods_use")), "name")), "goods_type_name", S(_db.Find("goods_types", S(g, "goods_type")), "name"));
	IEnumerable<JsonObject> Mine(string table, Req r) => _db[table].Where(o => S(o, "user_id") == S(r.User, "id"));

	bool InCategory(string id, string root)
	{
		for (int depth = 0; id is not ("" or "0") && depth < 8; id = S(_db.Find("categories", id), "parent_id"), depth++) if (id == root) return true;
		return false;
	}

	static IEnumerable<JsonObject> Sort(IEnumerable<JsonObject> q, int by) => q.OrderByDescending(o => N(o, by == 1 ? "clicks" : by == 2 ? "square" : "creation_time")).ThenBy(o => N(o, "id"));
	static IEnumerable<JsonObject> Page(Req r, IEnumerable<JsonObject> q) => int.TryParse(r["page"], out var p) && int.TryParse(r["page_size"], out var n) && p > 0 && n > 0 ? q.Skip((p - 1) * n).Take(n) : q;
	static bool Is(JsonObject o, string key, string value) => value is "" or "0" || S(o, key) == value;
	static JsonObject Copy(JsonObject o) => (JsonObject)o.DeepClone();
	static JsonObject With(JsonObject o, string key, string value) { var c = Copy(o); c[key] = value; return c; }
	JsonObject NeedLogin(Req r) => r.User == null ? Err("您还没有登录，请先登录") : null;
	static JsonObject List(IEnumerable<JsonObject> items) => Ok(new() { ["list"] = new JsonArray(items.Select(i => (JsonNode)i.DeepClone()).ToArray()) });
	static JsonObject Ok(JsonObject o = null) { o ??= new(); o["errcode"] = "0"; o["errmsg"] = ""; return o; }
	static JsonObject Err(string msg) => new() { ["errcode"] = "1", ["errmsg"] = msg };
}
