/// <summary>
/// A city from the City table; its stage id names both its production line and its worker.
/// </summary>
public class City
{
    public CityData data = new CityData();
    public ProductPipeline pipeline;
    public WorkerData worker;

    public City(string id)
    {
        var tmpl = GameData.getRecord("City", id);
        data.money = double.Parse(tmpl["Money"]);
        pipeline = new ProductPipeline(tmpl["Stage"]);
        worker = new WorkerData(tmpl["Stage"]);
    }
}

public class CityData
{
    public double money;
}
