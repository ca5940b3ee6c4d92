# Selnotor sample Python script: reads and sets elements through Get and Set (values are strings).
old = Get(2101)
print("2101: " + old + " -> " + Set(2101, "5"))
print("11: " + Get(11) + " -> " + Set(11, "off"))
