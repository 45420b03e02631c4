#!/usr/bin/env python3
"""Writes the world-map terrain chunks read by PLPResources.GetWorldTerrainById.

Each chunk is Terrain/<x>_<z>.txt: gzip-compressed UTF-8 JSON of a `plpw`
(src/PLPWorldAreaDataStream.cs):
    {"fn": [prefab names], "x": chunk x, "z": chunk z, "fs": [plwf, ...]}
and each `plwf` piece is
    {"n": index into fn, "x","y","z": position * 10, "ax","ay","az": euler degrees,
     "sx","sy","sz": scale * 10, "a": world area id, "e": exploration area id or -1}.

WorldSceneManager streams chunks on a 5-unit grid: chunk index = RoundToInt(pos / 5),
file id "<ix>_<iz>". So chunk (ix, iz) holds the 5x5 one-unit tiles whose world
x is 5*ix-2 .. 5*ix+2 (same for z). Pieces with a > -1 get a WorldFieldFrag
(areaId = a, explorId = e); stepping on one changes the weather/area, and an e
that names an exploration area shows its popup (ids above 14900000 show the
home/city popup).

The world is 5x5 chunks (-2..2). Everything walkable and every point lies in the
inner 3x3; the outer ring is mountain filler. CreateFragsByPos stops scanning at
the first window cell that has no file, so a player saved in an edge chunk
would leave existing neighbours unloaded; the ring keeps every reachable chunk's
8 neighbours on disk.

Also writes ../terrainfiles.txt: the JSON list of chunk file names that
PLPVersionContainer copies from StreamingAssets/Terrain/.

Run:  python3 make_terrain.py   (stdlib only; output is deterministic)
"""
import gzip
import json
import os

HERE = os.path.dirname(os.path.abspath(__file__))

# prefab names under Resources/TerrainField/
FN = ["world_grass", "world_road", "world_town", "world_forest", "world_hill", "world_cave", "world_mountain"]
GRASS, ROAD, TOWN, FOREST, HILL, CAVE, MOUNTAIN = range(len(FN))

MEADOW = 13000000   # world area "Green Meadow": chunks with iz <= 0
HILLS = 13000001    # world area "Ember Hills":  chunks with iz >= 1

# exploration points, by world tile (x, z): (exploration area id, prefab)
POINTS = {
    (0, 0): (14900001, TOWN),     # Maple Town (home city), centre of chunk 0_0
    (-5, 0): (14000000, FOREST),  # Mossy Woods (random map), centre of chunk -1_0
    (5, 5): (14000003, CAVE),     # Ember Cave (fixed RoadMap), centre of chunk 1_1
}

RANGE = (-2, -1, 0, 1, 2)
CHUNKS = [(ix, iz) for iz in RANGE for ix in RANGE]
BOX = 5


def piece(n, x, z, a, e):
    return {"n": n, "x": x * 10, "y": 0, "z": z * 10, "ax": 0, "ay": 0, "az": 0,
            "sx": 10, "sy": 10, "sz": 10, "a": a, "e": e}


def chunk(ix, iz):
    fs = []
    for dz in range(-2, 3):
        for dx in range(-2, 3):
            x, z = ix * BOX + dx, iz * BOX + dz
            area = HILLS if iz > 0 else MEADOW
            n = HILL if area == HILLS else GRASS
            if abs(ix) == 2 or abs(iz) == 2:      # border ring: filler only
                fs.append(piece(MOUNTAIN, x, z, area, -1))
                continue
            # a road from the woods through town, then north to the cave
            if (z == 0 and -5 <= x <= 5) or (x == 5 and 0 <= z <= 5):
                n = ROAD
            e = -1
            if (x, z) in POINTS:
                e, n = POINTS[(x, z)]
            fs.append(piece(n, x, z, area, e))
    return {"fn": FN, "x": ix, "z": iz, "fs": fs}


def main():
    names = []
    for ix, iz in CHUNKS:
        name = "%d_%d.txt" % (ix, iz)
        data = json.dumps(chunk(ix, iz), separators=(",", ":")).encode("utf-8")
        with open(os.path.join(HERE, name), "wb") as f:
            # mtime=0 keeps the output byte-identical between runs
            with gzip.GzipFile(filename="", mode="wb", fileobj=f, mtime=0) as gz:
                gz.write(data)
        names.append(name)
    with open(os.path.join(HERE, "..", "terrainfiles.txt"), "w", encoding="utf-8", newline="\n") as f:
        f.write(json.dumps(names) + "\n")
    print("wrote %d chunks and terrainfiles.txt" % len(names))


if __name__ == "__main__":
    main()
