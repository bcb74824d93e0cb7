MCS = mcs -sdk:4.8 -r:System.Windows.Forms -r:System.Data
LIB = bin/PimsModelLibraryForms.dll
vpath %.cs example tests

all: $(LIB) bin/libuser32.so bin/Host.exe bin/Tests.exe

$(LIB): $(shell find src -name '*.cs')
	mkdir -p bin
	$(MCS) -t:library -out:$@ $^

bin/libuser32.so: stubs/user32.c
	gcc -shared -o $@ $<

bin/%.exe: %.cs $(LIB)
	$(MCS) -r:$(LIB) -out:$@ $<

test: all
	xvfb-run -a mono bin/Tests.exe

run: all
	xvfb-run -a mono bin/Host.exe example/model.xml
