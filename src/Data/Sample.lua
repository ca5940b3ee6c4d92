-- Selnotor sample Lua script: sets two tune elements and one configuration element through Set (values
-- are strings) and lists the changed IDs in SelnotorIDs, which the Lua window needs to refresh the tune
-- and config screens.
Set(2101, "5")
Set(11, "off")
Set(1250, "100")
SelnotorIDs = { [2101] = Get(2101), [11] = Get(11), [1250] = Get(1250) }
