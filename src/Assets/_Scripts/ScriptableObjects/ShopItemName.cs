// Names of the shop's in-app items (ShopConfig maps each to its store id).

public enum NonComsumableItemName
{
    remove_ads,
    x2reward,
    char1,
    char2,
    char3,
    char4,
    char1combo,
    char3combo,
    allchar
}

public enum ComsumableItemName
{
}
