/// <summary>
/// Plain data holders for one stage and one planet, exposed as auto-properties. Stage star counts
/// are ints and its flags are bools, while the planet's current and total star counts are kept as
/// strings.
/// </summary>
public class StageDetail {
    public string stage_name { get; set; }
    public string stage_id { get; set; }
    public string stage_desc { get; set; }
    public int stage_star_collected { get; set; }
    public bool stage_isJigsawCollected { get; set; }
    public bool stage_isAvailableToPlay { get; set; }
}

public class PlanetDetail {
    public string planet_name { get; set; }
    public string planet_id { get; set; }
    public string planet_desc { get; set; }
    public string planet_current_star { get; set; }
    public string planet_total_star { get; set; }
}
