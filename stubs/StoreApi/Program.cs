// STAND-IN for the store platform's REST API, which can't be had on these machines: an in-memory
// store answering, under /web_api, the calls that EcommerceTray makes (authentication, brands,
// categories, products, variations, images, orders, customers) in the shapes its models read.
// Its starting state (credentials, customers, orders) comes from seed.json.
using System.Text.Json;
using System.Text.Json.Nodes;

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!.AsObject();
var store = new Store(seed);
var app = WebApplication.CreateBuilder(args).Build();
var api = app.MapGroup("/web_api");

// Every call but /auth needs a live access_token.
api.AddEndpointFilter(async (context, next) =>
{
    var http = context.HttpContext;
    if (http.Request.Path.Value!.TrimEnd('/').EndsWith("/auth") || store.TokenIsLive(http.Request.Query["access_token"]))
    {
        return await next(context);
    }
    return Store.Answer(401, "Token inválido ou expirado", null);
});

api.MapPost("/auth", (HttpRequest request) => store.NewKeys(request.Form));
api.MapGet("/auth", (string? refresh_token) => store.RefreshKeys(refresh_token));

// Brands, categories, products and variations share the same list, read, create, update and delete.
MapCatalog("/products/brands", "Brands", "Brand", store.Brands);
MapCatalog("/categories", "Categories", "Category", store.Categories);
MapCatalog("/products/variants", "Variants", "Variant", store.Variants);
MapCatalog("/products", "Products", "Product", store.Products);
api.MapPost("/products/{id}/images", async (string id, HttpRequest request) => store.SetImages(store.Products, id, await ReadBody(request)));
api.MapPost("/variants/{id}/images", async (string id, HttpRequest request) => store.SetImages(store.Variants, id, await ReadBody(request)));

api.MapGet("/orders", (int? page) => store.ListOrders(page ?? 1));
api.MapGet("/orders/{id}", (string id) => store.GeneralOrder(id));
api.MapGet("/orders/{id}/complete", (string id) => store.CompleteOrder(id));
api.MapPost("/orders", async (HttpRequest request) => store.CreateOrder(await ReadBody(request)));
api.MapPut("/orders/cancel/{id}", (string id) => store.CancelOrder(id));
api.MapPut("/orders/excludeProduct/{id}/{productId}", (string id, string productId) => store.ExcludeProduct(id, productId));
api.MapPost("/orders/includeProduct/{id}", async (string id, HttpRequest request) => store.IncludeProduct(id, await request.ReadFormAsync()));
api.MapPut("/orders/{id}", async (string id, HttpRequest request) => store.UpdateOrder(id, await request.ReadFormAsync()));

api.MapGet("/customers", (string? created) => store.ListCustomers(created));
api.MapGet("/customers/{id}", (string id) => store.Read(store.Customers, "Customer", id));

app.Run();

void MapCatalog(string path, string listKey, string itemKey, Dictionary<string, JsonObject> items)
{
    api.MapGet(path, (HttpRequest request) => store.List(items, listKey, itemKey, request.Query));
    api.MapGet(path + "/{id:long}", (string id) => store.Read(items, itemKey, id));
    api.MapPost(path, async (HttpRequest request) => store.Create(items, itemKey, await ReadBody(request)));
    api.MapPut(path + "/{id:long}", async (string id, HttpRequest request) => store.Update(items, itemKey, id, await ReadBody(request)));
    api.MapDelete(path + "/{id:long}", (string id) => store.Delete(items, id));
}

static async Task<JsonObject> ReadBody(HttpRequest request)
{
    using var reader = new StreamReader(request.Body);
    var text = await reader.ReadToEndAsync();
    // RestSharp's AddJsonBody(string) may send the JSON text itself as a JSON string.
    var node = JsonNode.Parse(text);
    return (node is JsonValue value && value.TryGetValue(out string? inner) ? JsonNode.Parse(inner) : node)!.AsObject();
}

class Store
{
    public readonly Dictionary<string, JsonObject> Brands = new(), Categories = new(), Products = new(), Variants = new(), Customers = new(), Orders = new();
    private readonly JsonObject credentials;
    private readonly Dictionary<string, DateTime> accessTokens = new(), refreshTokens = new();
    private readonly int ordersPerPage;
    private long nextId = 1000;
    private readonly object gate = new();

    public Store(JsonObject seed)
    {
        credentials = seed["credentials"]!.AsObject();
        ordersPerPage = (int)seed["orders_per_page"]!;
        foreach (var customer in seed["customers"]!.AsArray())
        {
            customer!["created"] ??= DateTime.Today.ToString("yyyy-MM-dd");
            Customers[(string)customer["id"]!] = customer.AsObject().DeepClone().AsObject();
        }
        foreach (var order in seed["orders"]!.AsArray())
        {
            Orders[(string)order!["id"]!] = order.AsObject().DeepClone().AsObject();
        }
    }

    public static IResult Answer(int code, string message, string? id) =>
        Results.Json(new JsonObject { ["message"] = message, ["id"] = id, ["code"] = code }, statusCode: code);

    public bool TokenIsLive(string? token)
    {
        lock (gate) return token != null && accessTokens.TryGetValue(token, out var expiry) && expiry > DateTime.Now;
    }

    public IResult NewKeys(IFormCollection form)
    {
        if (form["consumer_key"] != (string?)credentials["consumer_key"] || form["consumer_secret"] != (string?)credentials["consumer_secret"]
            || form["code"] != (string?)credentials["code"])
        {
            return Answer(401, "Chaves de acesso inválidas", null);
        }
        return IssueKeys();
    }

    public IResult RefreshKeys(string? refreshToken)
    {
        lock (gate)
        {
            if (refreshToken == null || !refreshTokens.TryGetValue(refreshToken, out var expiry) || expiry <= DateTime.Now)
            {
                return Answer(401, "Refresh token inválido ou expirado", null);
            }
            refreshTokens.Remove(refreshToken);
        }
        return IssueKeys();
    }

    private IResult IssueKeys()
    {
        string access = Guid.NewGuid().ToString("N"), refresh = Guid.NewGuid().ToString("N");
        DateTime accessExpiry = DateTime.Now.AddHours(3), refreshExpiry = DateTime.Now.AddDays(30);
        lock (gate)
        {
            accessTokens[access] = accessExpiry;
            refreshTokens[refresh] = refreshExpiry;
        }
        return Results.Json(new JsonObject
        {
            ["message"] = "Autenticado",
            ["code"] = 201,
            ["access_token"] = access,
            ["refresh_token"] = refresh,
            ["date_expiration_access_token"] = accessExpiry.ToString("yyyy-MM-ddTHH:mm:ss"),
            ["date_expiration_refresh_token"] = refreshExpiry.ToString("yyyy-MM-ddTHH:mm:ss"),
            ["date_activated"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
            ["store_id"] = (string?)credentials["store_id"],
        }, statusCode: 201);
    }

    // Catalog: lists filtered by the query parameters the service sends, each item under its key.
    public IResult List(Dictionary<string, JsonObject> items, string listKey, string itemKey, IQueryCollection query)
    {
        lock (gate)
        {
            var found = items.Values.Where(item => Matches(items, item, query)).Select(item => Show(items, item)).ToList();
            // The page size is fixed at 50 in this stub, whatever limit the query sends, while the
            // store's API takes limit as a query parameter.
            int page = int.TryParse(query["page"], out var p) && p > 0 ? p : 1, limit = 50;
            var shown = found.Skip((page - 1) * limit).Take(limit).Select(item => (JsonNode)new JsonObject { [itemKey] = item });
            return Results.Json(new JsonObject
            {
                ["paging"] = new JsonObject { ["total"] = found.Count, ["page"] = page, ["offset"] = (page - 1) * limit, ["limit"] = limit },
                [listKey] = new JsonArray(shown.ToArray()),
            });
        }
    }

    private bool Matches(Dictionary<string, JsonObject> items, JsonObject item, IQueryCollection query)
    {
        bool Same(string? value, string parameter) =>
            string.IsNullOrEmpty(query[parameter]) || string.Equals(value?.Trim(), ((string?)query[parameter])!.Trim(), StringComparison.OrdinalIgnoreCase);
        string? Sku(int index) => item["Sku"] is JsonArray sku && sku.Count > index ? (string?)sku[index]!["value"] : null;

        if (items == Variants)
        {
            Products.TryGetValue(Text(item["product_id"]) ?? "", out var parent);
            return Same(parent == null ? null : (string?)parent["name"], "name") && Same(Sku(0), "value_1") && Same(Sku(1), "value_2")
                && Same(Text(item["product_id"]), "product_id");
        }
        return Same((string?)item["brand"], "brand") && Same((string?)item["name"], "name") && Same((string?)item["reference"], "reference")
            && Same(Text(item["parent_id"]), "parent_id");
    }

    public IResult Read(Dictionary<string, JsonObject> items, string itemKey, string id)
    {
        lock (gate)
        {
            return items.TryGetValue(id, out var item)
                ? Results.Json(new JsonObject { [itemKey] = Show(items, item) })
                : Answer(404, "Não encontrado", id);
        }
    }

    public IResult Create(Dictionary<string, JsonObject> items, string itemKey, JsonObject body)
    {
        lock (gate)
        {
            var item = body[itemKey]!.AsObject().DeepClone().AsObject();
            string id = (nextId++).ToString();
            item["id"] = id;
            if (items == Categories)
            {
                item["parent_id"] = Text(item["parent_id"]) ?? "0";
            }
            items[id] = item;
            return Answer(201, "Criado", id);
        }
    }

    public IResult Update(Dictionary<string, JsonObject> items, string itemKey, string id, JsonObject body)
    {
        lock (gate)
        {
            if (!items.TryGetValue(id, out var item))
            {
                return Answer(404, "Não encontrado", id);
            }
            foreach (var (key, value) in body[itemKey]!.AsObject())
            {
                if (key != "id")
                {
                    item[key] = value?.DeepClone();
                }
            }
            return Answer(200, "Salvo", id);
        }
    }

    public IResult Delete(Dictionary<string, JsonObject> items, string id)
    {
        lock (gate)
        {
            return items.Remove(id) ? Answer(200, "Excluído", id) : Answer(404, "Não encontrado", id);
        }
    }

    public IResult SetImages(Dictionary<string, JsonObject> items, string id, JsonObject body)
    {
        lock (gate)
        {
            if (!items.TryGetValue(id, out var item))
            {
                return Answer(404, "Não encontrado", id);
            }
            foreach (var (key, value) in body["Images"]!.AsObject())
            {
                item[key] = value?.DeepClone();
            }
            return Answer(201, "Imagens salvas", id);
        }
    }

    /// <summary>
    /// An item as the store shows it: its images (one per picture source set) and, for a product,
    /// its variations' ids.
    /// </summary>
    private JsonObject Show(Dictionary<string, JsonObject> items, JsonObject stored)
    {
        var item = stored.DeepClone().AsObject();
        var images = Enumerable.Range(1, 10).Select(n => Text(item["picture_source_" + n])).Where(url => !string.IsNullOrWhiteSpace(url))
            .Select(url => (JsonNode)new JsonObject { ["http"] = url, ["https"] = url }).ToArray();
        if (items == Products || items == Variants)
        {
            item[items == Products ? "ProductImage" : "VariantImage"] = new JsonArray(images);
        }
        if (items == Products)
        {
            item["Variant"] = new JsonArray(Variants.Values.Where(v => Text(v["product_id"]) == Text(item["id"]))
                .Select(v => (JsonNode)new JsonObject { ["id"] = v["id"]!.DeepClone() }).ToArray());
        }
        return item;
    }

    private static string? Text(JsonNode? node) => node is JsonValue value && value.GetValueKind() != JsonValueKind.Null ? value.ToString() : null;

    // Orders: the list is paged; the general view carries the delivery address id, the complete
    // view the customer with addresses, products sold, transactions and status.
    public IResult ListOrders(int page)
    {
        lock (gate)
        {
            var shown = Orders.Values.OrderBy(o => long.Parse((string)o["id"]!)).Skip((page - 1) * ordersPerPage).Take(ordersPerPage)
                .Select(o => (JsonNode)new JsonObject { ["Order"] = Summary(o) });
            return Results.Json(new JsonObject
            {
                ["paging"] = new JsonObject { ["total"] = Orders.Count, ["page"] = page, ["offset"] = (page - 1) * ordersPerPage, ["limit"] = ordersPerPage },
                ["Orders"] = new JsonArray(shown.ToArray()),
            });
        }
    }

    private static JsonObject Summary(JsonObject order)
    {
        var summary = new JsonObject();
        foreach (var (key, value) in order)
        {
            if (value is not JsonArray && key != "Customer")
            {
                summary[key] = value?.DeepClone();
            }
        }
        return summary;
    }

    public IResult GeneralOrder(string id)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order))
            {
                return Answer(404, "Não encontrado", id);
            }
            // The delivery address is the customer's first address.
            Customers.TryGetValue(Text(order["customer_id"]) ?? "", out var customer);
            var summary = Summary(order);
            summary["CustomerAddress"] = new JsonObject { ["id"] = customer?["CustomerAddresses"]?[0]?["CustomerAddress"]?["id"]?.DeepClone() };
            return Results.Json(new JsonObject { ["Order"] = summary });
        }
    }

    public IResult CompleteOrder(string id)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order))
            {
                return Answer(404, "Não encontrado", id);
            }
            var complete = order.DeepClone().AsObject();
            Customers.TryGetValue(Text(order["customer_id"]) ?? "", out var customer);
            complete["Customer"] = customer?.DeepClone();
            complete["ProductsSold"] = new JsonArray((order["ProductsSold"] as JsonArray ?? new JsonArray())
                .Select(p => (JsonNode)new JsonObject { ["ProductsSold"] = p!.DeepClone() }).ToArray());
            return Results.Json(new JsonObject { ["Order"] = complete });
        }
    }

    public IResult CreateOrder(JsonObject body)
    {
        lock (gate)
        {
            var order = (body["Order"] ?? body["order"])!.AsObject().DeepClone().AsObject();
            string id = (nextId++).ToString();
            order["id"] = id;
            order["ProductsSold"] ??= new JsonArray();
            // Every store order carries has_payment and an OrderStatus; a new one takes its status from the order's.
            order["has_payment"] ??= "0";
            order["OrderStatus"] ??= new JsonObject { ["id"] = "0", ["status"] = Text(order["status"]), ["description"] = Text(order["status"]) };
            Orders[id] = order;
            return Answer(201, "Pedido criado", id);
        }
    }

    public IResult UpdateOrder(string id, IFormCollection form)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order))
            {
                return Answer(404, "Não encontrado", id);
            }
            foreach (var (key, value) in form)
            {
                order[key] = value.ToString();
            }
            return Answer(200, "Pedido alterado", id);
        }
    }

    public IResult CancelOrder(string id)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order))
            {
                return Answer(404, "Não encontrado", id);
            }
            order["status"] = "CANCELADO";
            order["OrderStatus"] = new JsonObject { ["id"] = "0", ["status"] = "CANCELADO", ["description"] = "Pedido cancelado" };
            return Answer(200, "Pedido cancelado", id);
        }
    }

    /// <summary>Form fields ["ProductsSold"][index]["field"], index 0, 1, ... per product included.</summary>
    public IResult IncludeProduct(string id, IFormCollection form)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order))
            {
                return Answer(404, "Não encontrado", id);
            }
            var sold = (order["ProductsSold"] ??= new JsonArray()).AsArray();
            for (int i = 0; form.ContainsKey($"[\"ProductsSold\"][{i}][\"product_id\"]"); i++)
            {
                string? Value(string name) => form[$"[\"ProductsSold\"][{i}][\"{name}\"]"].ToString();
                sold.Add(new JsonObject
                {
                    ["id"] = Value("product_id"),
                    ["product_id"] = Value("product_id"),
                    ["variant_id"] = Value("variant_id"),
                    ["price"] = Value("price"),
                    ["original_price"] = Value("original_price"),
                    ["quantity"] = Value("quantity"),
                    ["order_id"] = id,
                    ["Sku"] = new JsonArray(),
                });
            }
            return Answer(201, "Produto incluído", id);
        }
    }

    public IResult ExcludeProduct(string id, string productId)
    {
        lock (gate)
        {
            if (!Orders.TryGetValue(id, out var order) || order["ProductsSold"] is not JsonArray sold)
            {
                return Answer(404, "Não encontrado", id);
            }
            var line = sold.FirstOrDefault(p => Text(p!["product_id"]) == productId || Text(p!["id"]) == productId);
            if (line == null)
            {
                return Answer(404, "Produto não encontrado no pedido", id);
            }
            sold.Remove(line);
            return Answer(200, "Produto excluído", id);
        }
    }

    public IResult ListCustomers(string? created)
    {
        lock (gate)
        {
            // This stub returns every matching customer as one page labelled page 1 and ignores
            // any page parameter, unlike the store's paged listing.
            var found = Customers.Values.Where(c => string.IsNullOrEmpty(created) || string.CompareOrdinal((string?)c["created"], created) >= 0)
                .Select(c => (JsonNode)new JsonObject { ["Customer"] = c.DeepClone() }).ToArray();
            return Results.Json(new JsonObject
            {
                ["paging"] = new JsonObject { ["total"] = found.Length, ["page"] = 1, ["offset"] = 0, ["limit"] = 50 },
                ["Customers"] = new JsonArray(found),
            });
        }
    }
}
